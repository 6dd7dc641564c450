/*
 * Pops the music and sound-effect toggle buttons in and out by scaling them. Awake records their
 * scene scales as the show targets and then shrinks both to zero, so they start hidden.
 * ToggleDisplay or ToggleDisplayState runs iTween scale tweens to the recorded sizes or back to
 * zero. Button clicks are forwarded as OnMusicButtonClick and OnSFXButtonClick, and the Set
 * methods change the toggles' shown state.
 */
using UnityEngine;
using System.Collections;
using System;

using Calnevan.Ui;
using Calnevan.Events;

namespace Calnevan.HoroSchool.Ui
{
	public class SettingsButtonContainer : UIComponent
	{
		private const float EFFECT_DURATION = 1.0f;
		
		private bool m_ToggleDisplayState = false;	
		private Hashtable m_ShowMusicParams;
		private Hashtable m_ShowSFXParams;
		private Hashtable m_HideParams;
			
		private ToggleButton m_MusicButton;
		private GameObject m_MusicButtonGameObject;
		
		private ToggleButton m_SFXButton;
		private GameObject m_SFXButtonGameObject;
		
		public EventDispatcher.EventHandler OnSFXButtonClick;
		public EventDispatcher.EventHandler OnMusicButtonClick;
		
		public void Awake()
		{
			m_SFXButtonGameObject = GetGameObject("SFXButton");
			m_SFXButton = m_SFXButtonGameObject.GetComponent<ToggleButton>();

			m_MusicButtonGameObject = GetGameObject("MusicButton");			
			m_MusicButton = m_MusicButtonGameObject.GetComponent<ToggleButton>();
			
			m_ShowMusicParams = new Hashtable();
			m_ShowMusicParams.Add("easetype", iTween.EaseType.easeOutExpo);
			// Must be read before the scales are zeroed below, or the show target would be zero.
			m_ShowMusicParams.Add("y", m_MusicButton.transform.localScale.y);
			m_ShowMusicParams.Add("x", m_MusicButton.transform.localScale.x);
			m_ShowMusicParams.Add("time", EFFECT_DURATION);
			
			m_ShowSFXParams = new Hashtable();
			m_ShowSFXParams.Add("easetype", iTween.EaseType.easeOutExpo);
			m_ShowSFXParams.Add("y", m_SFXButton.transform.localScale.y);
			m_ShowSFXParams.Add("x", m_SFXButton.transform.localScale.x);
			m_ShowSFXParams.Add("time", EFFECT_DURATION);
					
			// One hide table is shared by both buttons, since both shrink to zero.
			m_HideParams = new Hashtable();
			m_HideParams.Add("easetype", iTween.EaseType.easeOutExpo);
			m_HideParams.Add("y", 0.0f);
			m_HideParams.Add("x", 0.0f);
			m_HideParams.Add("time", EFFECT_DURATION);
			
			m_MusicButton.transform.localScale = new Vector3(0, 0, 1);
			m_SFXButton.transform.localScale = new Vector3(0, 0, 1);
			
			m_MusicButton.OnClickEvent += MusicButtonClickHandler;
			m_SFXButton.OnClickEvent += SFXButtonClickHandler;
		}
	
		public void Start()
		{
		}
	
		public void ToggleDisplay()
		{
			ToggleDisplayState = !m_ToggleDisplayState;
		}
	
		public bool ToggleDisplayState {
			get {
				return m_ToggleDisplayState;
			}
			set {
				// Setting the current value again starts no tween.
				if(m_ToggleDisplayState != value)
				{
					m_ToggleDisplayState = value;
				
					UpdateState();
				}
			}
		}
	
		private void UpdateState()
		{
			// Both tweens last EFFECT_DURATION, one second, with an exponential ease-out.
			if(m_ToggleDisplayState)
			{
				iTween.ScaleTo(m_SFXButtonGameObject, m_ShowSFXParams);
				iTween.ScaleTo(m_MusicButtonGameObject, m_ShowMusicParams);
			}
			else
			{
				iTween.ScaleTo(m_SFXButtonGameObject, m_HideParams);
				iTween.ScaleTo(m_MusicButtonGameObject, m_HideParams);
			}
		}
		
		private void MusicButtonClickHandler(MonoBehaviour sender, EventArgs args)
		{
			DispatchEvent(OnMusicButtonClick, EventArgs.Empty);
		}
		
		private void SFXButtonClickHandler(MonoBehaviour sender, EventArgs args)
		{
			DispatchEvent(OnSFXButtonClick, EventArgs.Empty);
		}
		
		/// <summary>
		/// These setters are the only way this class changes the toggles' state; the click handlers
		/// only forward events.
		/// </summary>
		public void SetSFXState(bool state)
		{
			m_SFXButton.ButtonState = state;
		}
		
		public void SetMusicState(bool state)
		{
			m_MusicButton.ButtonState = state;
		}
	
	}
}
