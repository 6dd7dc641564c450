/*
 * Modal dialog asking the player to rate the game, with a fixed title and message set in Awake.
 * Each button click, when m_IsUIEnabled is true, first closes the dialog and then dispatches
 * OnExitClick or OnConfirmClick. Unlike the exit dialog, it closes before listeners run.
 */
using System;
using Calnevan.Events;
using UnityEngine;

namespace Calnevan.HoroSchool.Ui{
	public class GiveRatingDialog : ModalDialog {
		private const string DIALOG_MESSAGE = "如果你認為星座學園好玩,\n請評分支持！";
		private const string DIALOG_TITLE = "評分時間!";
		
		private StandardButton m_ExitButton;	
		private StandardButton m_ConfirmButton;
		private TextMesh m_MessageTextMesh;
		
		public EventDispatcher.EventHandler OnExitClick;	
		public EventDispatcher.EventHandler OnConfirmClick;		
		
		
		public override void Awake(){
			base.Awake();
			
			// The object named CancelButton is stored as m_ExitButton, and its clicks raise
			// OnExitClick.
			m_ExitButton = GetGameObject("CancelButton").GetComponent<StandardButton>();
			m_ConfirmButton = GetGameObject("ConfirmButton").GetComponent<StandardButton>();
			m_MessageTextMesh = GetGameObject("Message").GetComponent<TextMesh>();
			
			SetDialogTitle(DIALOG_TITLE);
			m_MessageTextMesh.text 					= DIALOG_MESSAGE;
			
			m_ExitButton.OnClickEvent 		+= CancelButtonClickHandler;
			m_ConfirmButton.OnClickEvent 		+= ConfirmButtonClickHandler;
		}
		
		private void CancelButtonClickHandler(MonoBehaviour sender, EventArgs e){
			if(m_IsUIEnabled) {
				Close();
				DispatchEvent(OnExitClick,EventArgs.Empty);
			}
		}
		
		private void ConfirmButtonClickHandler(MonoBehaviour sender, EventArgs e){
			if(m_IsUIEnabled) {
				Close();
				DispatchEvent(OnConfirmClick,EventArgs.Empty);
			}
		}		
	}
}
