/*
 * Base class for scene controllers. It turns Unity's Awake, Start, OnEnable, Update and OnDestroy
 * messages into virtual SceneOn hooks. m_Director is fetched before SceneOnAwake runs, so
 * subclasses can use it there. Update checks the Android Escape and Menu keys before calling
 * SceneOnUpdate.
 */
using System;
using UnityEngine;
using Calnevan.Ui;
using Calnevan.HoroSchool.GameQuestion;
using Calnevan.HoroSchool.Events;
using Calnevan.Sound;

namespace Calnevan.HoroSchool.View {

	public class SceneDirector : UIComponent {
		public AudioSource BackgroundMusic;

		protected ApplicationDirector m_Director;

		#region C# lifeCycle
		public void Awake() {
			m_Director = ApplicationDirector.GetInstance();

			SceneOnAwake();
		}

		public void Start() {
			SceneOnStart();
		}

		public void OnEnable() {
			// Music starts or stops to match the setting each time the object is enabled, before
			// the subclass hook runs.
			PlayBackgroundMusic();

			SceneOnEnable();
		}

		/// <summary>
		/// Internal so subclasses can call it again after the music setting is toggled. It does
		/// nothing if no source is set.
		/// </summary>
		internal void PlayBackgroundMusic() {
			if (BackgroundMusic != null) {
				if (SoundConfiguration.IsMusicEnabled) {
					BackgroundMusic.Play();

				} else {
					BackgroundMusic.Stop();
				}
			}
		}

		void OnDestroy() {
			SceneOnDestroy();
		}

		protected virtual void SceneOnEnable() {}

		protected virtual void SceneOnStart() {}

		protected virtual void SceneOnUpdate() {}

		protected virtual void SceneOnAwake() {}

		protected virtual void SceneOnDestroy() {}

		protected virtual void OnBack() {}

		protected virtual void OnMenu() {}

		void Update() {
			if (Application.platform == RuntimePlatform.Android) {
				// Escape is Unity's key for the Android back button. GetKeyUp gives one OnBack for
				// each release.
				if (Input.GetKeyUp(KeyCode.Escape)) {
					OnBack();
				}

				if (Input.GetKeyUp(KeyCode.Menu)) {
					OnMenu();
				}
			}

			SceneOnUpdate();
		}

		/* Re-draw all skin meshes when the app is in resumed state.
		 * For HTC Hero phone. */
		void OnApplicationPause(bool paused) {
			// The paused flag isn't checked, so this runs both on pause and on resume.
			UnityEngine.Object[] rs = FindObjectsOfType(typeof(SkinnedMeshRenderer));
			SkinnedMeshRenderer sm;

			foreach (UnityEngine.Object temp in rs) {
				sm = (SkinnedMeshRenderer) temp;

				// Writing each array back onto the shared mesh makes it reload its data.
				sm.sharedMesh.vertices = sm.sharedMesh.vertices;              
				sm.sharedMesh.colors = sm.sharedMesh.colors;
				sm.sharedMesh.colors32 = sm.sharedMesh.colors32;
				sm.sharedMesh.uv = sm.sharedMesh.uv;
			}
		}
		#endregion C# lifeCycle
	}
}
