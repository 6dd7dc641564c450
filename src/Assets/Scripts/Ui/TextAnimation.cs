/*
 * Blinks a TextMesh between its starting color and a given color a set number of times. It then
 * restores the starting color and raises OnChangeColorFinished once. ChangeColor arms the state,
 * and Update makes each toggle when the timer runs out.
 */
using System;
using UnityEngine;

using Calnevan.Ui;

namespace Calnevan.HoroSchool.Ui
{
	public class TextAnimation : UIComponent
	{
		public Calnevan.Events.EventDispatcher.EventHandler OnChangeColorFinished;
		
		private bool isChanging;
		private float m_Timer;
		private Color m_OriginalColor;
		private Color m_ChangeColor;
		private float m_Duration;
		private int m_NumOfTime;
		
		private int m_Count;
		private TextMesh m_Text;
		
		public TextAnimation()
		{
		}
		
		private void Start ()
		{
			m_Text = transform.GetComponent<TextMesh>();
			m_OriginalColor = m_Text.color;
		}
		
		// Update is called once per frame
		private void Update ()
		{
			// Each toggle waits the given duration. For example, numOfTime 3 gives change,
			// original, change; after one more duration the else branch restores the original
			// color and fires the event.
			if (isChanging && m_Count < m_NumOfTime)
			{
				if (Time.time > m_Timer)
				{
					m_Count++;
					if (m_Text.color == m_ChangeColor)
					{
						m_Text.color = m_OriginalColor;
					}
					else
					{
						m_Text.color = m_ChangeColor;
					}
					
					m_Timer = Time.time + m_Duration;
				}
			}
			else if(isChanging && m_Timer < Time.time)
			{
				isChanging = false;
				m_Text.color = m_OriginalColor;
				DispatchEvent(OnChangeColorFinished, EventArgs.Empty);
				// The handler is cleared after it fires, so a later call without a handler raises
				// nothing unless one is assigned again.
				OnChangeColorFinished = null;
			}
					
		}
		
		public void ChangeColor(Color changeColor, int numOfTime, float duration)
		{
			isChanging = true;
			m_Count = 0;
			m_ChangeColor = changeColor;
			m_Duration = duration;
			m_NumOfTime = numOfTime;
			m_Timer = Time.time;
		}
		
		public void ChangeColor(Color changeColor, int numOfTime, float duration, Calnevan.Events.EventDispatcher.EventHandler eventHandler)
		{
			isChanging = true;
			m_Count = 0;
			m_ChangeColor = changeColor;
			m_Duration = duration;
			m_NumOfTime = numOfTime;
			m_Timer = Time.time;
			OnChangeColorFinished = eventHandler;
		}
		
	}
}
