/*
 * Modal dialog that asks the player to confirm leaving the game and sets its fixed title and
 * message in Awake. Confirm and cancel clicks are forwarded as OnExitClick and OnCancelClick, but
 * only while m_IsUIEnabled is true. The dialog does not close itself; listeners of those events
 * decide what happens next.
 */
using System;
using Calnevan.Events;
using UnityEngine;

namespace Calnevan.HoroSchool.Ui{
	public class ExitDialog : ModalDialog {
		private const string EXIT_MESSAGE = "您確定要退出遊戲嗎?";
		private const string EXIT_TITLE = "退出";
		
		private StandardButton m_ConfirmButton;	
		private StandardButton m_CancelButton;
		private TextMesh m_MessageTextMesh;
		
		public EventDispatcher.EventHandler OnExitClick;		
		public EventDispatcher.EventHandler OnCancelClick;		
		
		
		public override void Awake(){
			base.Awake();
			
			SetDialogTitle(EXIT_TITLE);
			m_ConfirmButton = GetGameObject("ConfirmButton").GetComponent<StandardButton>();
			m_CancelButton = GetGameObject("CancelButton").GetComponent<StandardButton>();
			m_MessageTextMesh = GetGameObject("Message").GetComponent<TextMesh>();
			
			m_MessageTextMesh.text 					= EXIT_MESSAGE;
			
			m_ConfirmButton.OnClickEvent 		+= ConfirmButtonClickHandler;
			m_CancelButton.OnClickEvent 		+= CancelButtonClickHandler;
		}
		
		private void ConfirmButtonClickHandler(MonoBehaviour sender, EventArgs e){
			if(m_IsUIEnabled) {
				DispatchEvent(OnExitClick,EventArgs.Empty);
			}
		}
		
		private void CancelButtonClickHandler(MonoBehaviour sender, EventArgs e){
			if(m_IsUIEnabled) {
				DispatchEvent(OnCancelClick,EventArgs.Empty);
			}
		}		
	}
}
