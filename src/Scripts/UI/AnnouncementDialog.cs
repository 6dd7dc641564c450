/*
 * Modal dialog that shows a message and a date in text meshes and forwards close-button clicks
 * through OnCloseClick. Its title goes through the base dialog's SetDialogTitle. The click is
 * dispatched only while m_IsUIEnabled is true, and Awake must run before any setter because it
 * looks up the text meshes.
 */
using System;
using Calnevan.Events;
using UnityEngine;

namespace Calnevan.HoroSchool.Ui{
	public class AnnouncementDialog : ModalDialog {
		private StandardButton m_CloseButton;	
		private TextMesh m_MessageTextMesh;
		private TextMesh m_DateTextMesh;
		
		public EventDispatcher.EventHandler OnCloseClick;		
			
		public override void Awake() {
			base.Awake();
			m_CloseButton 		= GetGameObject("CloseButton").GetComponent<StandardButton>();
			m_MessageTextMesh 	= GetGameObject("Message").GetComponent<TextMesh>();
			m_DateTextMesh 		= GetGameObject("Date").GetComponent<TextMesh>();
			
			m_CloseButton.OnClickEvent 	+= CloseButtonClickHandler;
		}
		
		private void CloseButtonClickHandler(MonoBehaviour sender, EventArgs e) {
			if(m_IsUIEnabled) {
				DispatchEvent(OnCloseClick,EventArgs.Empty);
			}
		}	
		public void SetTitle(string title){
			SetDialogTitle(title);
		}
		public void SetMessage(string message){
			m_MessageTextMesh.text = message;
		}			
		public void SetDate(string date){
			m_DateTextMesh.text = date;
		}
	}
}
