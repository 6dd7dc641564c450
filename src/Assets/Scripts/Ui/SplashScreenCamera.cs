/*
 * Fades the camera in from the fade texture with iTween, holds, then fades out and raises
 * OnSplashScreenCompleted. Update checks the elapsed time, and iTween calls FadeOutCompleted by
 * name when the fade-out ends.
 */
using System;
using System.Collections;
using UnityEngine;

using Calnevan.HoroSchool;
using Calnevan.Ui;

namespace Calnevan.HoroSchool.Ui
{
	public class SplashScreenCamera : UIComponent
	{
		public float splashTime = 1.0f;
		public float fadeInTime = 1.0f;
		public float fadeOutTime = 1.0f;
		public Calnevan.Events.EventDispatcher.EventHandler OnSplashScreenCompleted;

		private float m_StartTime;
		private bool m_FadeOutStarted = false;
		public Texture2D fadeTexture;
		
		private void Start()
		{
			m_StartTime = Time.time;
			iTween.CameraFadeAdd(fadeTexture);
			iTween.CameraFadeFrom(1.0f, fadeInTime);
		}
		
		public void Update()
		{
			float diff = Time.time - m_StartTime;
			
			// With the default 1 s for each setting, the fade-out starts once more than 2 s have
			// passed. The flag keeps it from being queued again on every later frame.
			if (diff > (splashTime + fadeInTime) && !m_FadeOutStarted )
			{
				Hashtable args = new Hashtable();
				args.Add("onComplete", "FadeOutCompleted");
				args.Add("onCompleteTarget", this.gameObject);
				args.Add("amount", 1.0f);
				args.Add("time", fadeOutTime);
				iTween.CameraFadeTo(args);
				m_FadeOutStarted = true;
			}
		}
		
		private void FadeOutCompleted()
		{
			DispatchEvent(OnSplashScreenCompleted,EventArgs.Empty);
		}
	}
}
