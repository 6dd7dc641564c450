/*
 * Modal dialog that shows an image loaded from a URL and reports clicks on the image or the close
 * button. The close click is ignored while the UI is disabled, but an image click is always
 * dispatched. SetImageFromURL downloads the picture in a coroutine; if the download fails, the
 * dialog hides itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Calnevan.Events;
using Calnevan.Ui;
using UnityEngine;

namespace Calnevan.HoroSchool.Ui{
	public class AdvertisementDialog : ModalDialog {
		private StandardButton m_CloseButton;	
		private Button m_ImageButton;
		
		public EventDispatcher.EventHandler OnCloseClick;		
		public EventDispatcher.EventHandler OnAdvertisementClick;		
			
		public override void Awake() {
			base.Awake();
			m_CloseButton 		= GetGameObject("CloseButton").GetComponent<StandardButton>();
			m_CloseButton.OnClickEvent 	+= CloseButtonClickHandler;
			
			m_ImageButton 		= GetGameObject("Image").GetComponent<Button>();
			m_ImageButton.OnClickEvent += AdvertisementClickHandler;
		}
	
		private void CloseButtonClickHandler(MonoBehaviour sender, EventArgs e) {
			if(m_IsUIEnabled) {
				DispatchEvent(OnCloseClick,EventArgs.Empty);
			}
		}
		
		private void AdvertisementClickHandler(MonoBehaviour sender, EventArgs e) {
			DispatchEvent(OnAdvertisementClick,EventArgs.Empty);
		}
		
		public void SetImageFromURL(string url){
			// The coroutine is started by name, so it could also be stopped by that name.
			StartCoroutine("GetImageHandler",url);
		}
		
		public IEnumerator GetImageHandler(string url){
			WWW www = new WWW(url);
			yield return www;
			// On a download error the dialog hides instead of leaving an empty image.
			if( !string.IsNullOrEmpty( www.error ) ) {
				Hide();
			}else{
				m_ImageButton.renderer.material.mainTexture = www.texture;
			}
			// The WWW object is disposed on both the success and the error path.
			www.Dispose();
		}
	}
}
