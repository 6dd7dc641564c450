/*
 * Modal level-up dialog that shows a coin-reward message, particle objects and an image, and plays
 * a sound on showing. Awake fills the message with the fixed amount 30 and hides the image. Show
 * turns the effect objects on before base.Show and plays the clip after it, and only when both
 * m_IsUIEnabled and m_IsDialogActive are false; Hide turns them off again before base.Hide.
 * Confirm hides the dialog and then raises OnConfirmClick.
 */
using System;
using Calnevan.Events;
using UnityEngine;

namespace Calnevan.HoroSchool.Ui{
	public class LevelUpDialog : ModalDialog {
		private const string LEVEL_UP_MESSAGE = "恭喜你！\n你獲得{0}金幣！\n繼續努力喲～！！";
		private const string LEVEL_UP_TITLE = "升班了!!!";
		
		private TextMesh m_MessageTextMesh;
		private StandardButton m_ConfirmButton;
		private GameObject m_StarParticleObject;
		private GameObject m_Star2ParticleObject;
		private GameObject m_CircleParticleObject;
		private GameObject m_FishParticleObject;
		private GameObject m_UpClassImageObject;

		public EventDispatcher.EventHandler OnConfirmClick;		
		
		public AudioClip m_LevelUpSoundClip;
		
		public override void Awake(){
			base.Awake();
			
			SetDialogTitle(LEVEL_UP_TITLE);
			
			m_ConfirmButton = GetGameObject("ConfirmButton").GetComponent<StandardButton>();
			// Plain assignment replaces any handler already attached to the button's click event.
			m_ConfirmButton.OnClickEvent 		= OnConfirmButtonClickHandler;
			m_MessageTextMesh					= GetGameObject("Message").GetComponent<TextMesh>();
			m_MessageTextMesh.text 				= string.Format(LEVEL_UP_MESSAGE,30.ToString());
			m_StarParticleObject 				= GetGameObject("StarParticle");
			m_Star2ParticleObject 				= GetGameObject("Star2Particle");
			m_CircleParticleObject 				= GetGameObject("CircleParticle");
			m_FishParticleObject 				= GetGameObject("FishParticle");
			m_UpClassImageObject				= GetGameObject("UpClassImage");
			m_UpClassImageObject.SetActive(false);
		}
		
		public override void Show(){
			// If the UI is enabled or the dialog is already active, the call does nothing, so no
			// effects start and no sound plays.
			if(!m_IsUIEnabled && !m_IsDialogActive){
				m_StarParticleObject.SetActive(true);
				m_Star2ParticleObject.SetActive(true);
				m_CircleParticleObject.SetActive(true);
				m_FishParticleObject.SetActive(true);
				m_UpClassImageObject.SetActive(true);
				base.Show();
				PlaySoundEffect(m_LevelUpSoundClip);	
			}
		}
		public override void Hide(){
			m_StarParticleObject.SetActive(false);
			m_Star2ParticleObject.SetActive(false);
			m_CircleParticleObject.SetActive(false);
			m_FishParticleObject.SetActive(false);
			m_UpClassImageObject.SetActive(false);
			base.Hide();
		}
		private void OnConfirmButtonClickHandler(MonoBehaviour sender, EventArgs e){
			if(m_IsUIEnabled) {
				// Hiding first stops the particles and image before OnConfirmClick listeners run.
				Hide();
				DispatchEvent(OnConfirmClick,EventArgs.Empty);
			}
		}
	}
}
