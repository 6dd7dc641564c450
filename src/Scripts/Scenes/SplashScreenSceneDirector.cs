/*
 * On awake this subscribes to the splash camera's completion event, and when that event fires it
 * switches to the loading scene.
 */
using UnityEngine;
using Calnevan.HoroSchool.Ui;

namespace Calnevan.HoroSchool.View {
	public class SplashScreenSceneDirector : SceneDirector {
		private SplashScreenCamera m_Camera;

		protected override void SceneOnAwake() {
			m_Camera = GetGameObject("Main Camera").GetComponent<SplashScreenCamera>();
			m_Camera.OnSplashScreenCompleted += SplashScreenCompletedHandler;
		}

		private void SplashScreenCompletedHandler(MonoBehaviour sender, System.EventArgs args) {
			m_Director.SetScene(ApplicationDirector.SceneID.Loading);
		}
	}
}
