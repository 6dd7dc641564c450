/*
 * Modal dialog shown when coins run short, offering share, purchase and back buttons. Awake sets
 * the fixed title and message, then wires each button to its handler. Each click is forwarded as
 * its own event only while m_IsUIEnabled is true; the dialog itself does not close.
 */
using System;
using Calnevan.Events;
using UnityEngine;

namespace Calnevan.HoroSchool.Ui{
	public class LackOfCoinDialog : ModalDialog {
		private const string MESSAGE = "獲取金幣:";
		private const string TITLE = "金幣不足";
		
		private TextMesh m_MessageTextMesh;
		private StandardButton m_ShareButton;
		private StandardButton m_PurchaseButton;
		private StandardButton m_BackButton;

		public EventDispatcher.EventHandler OnBackButtonClick;		
		public EventDispatcher.EventHandler OnShareButtonClick;
		public EventDispatcher.EventHandler OnPurchaseButtonClick;
		
		
		public override void Awake(){
			base.Awake();
			
			SetDialogTitle(TITLE);
			m_ShareButton = GetGameObject("ShareButton").GetComponent<StandardButton>();
			// Assigning with = replaces any handler already on the button's click event, unlike
			// the += used in other dialogs.
			m_ShareButton.OnClickEvent 						= OnShareButtonClickHandler;
			m_PurchaseButton = GetGameObject("PurchaseButton").GetComponent<StandardButton>();
			m_PurchaseButton.OnClickEvent 						= OnPurchaseButtonClickHandler;
			m_BackButton = GetGameObject("BackButton").GetComponent<StandardButton>();
			m_BackButton.OnClickEvent 						= OnBackButtonClickHandler;
			m_MessageTextMesh  = GetGameObject("Message").GetComponent<TextMesh>();
			m_MessageTextMesh.text 					= MESSAGE;
		}
	
		private void OnBackButtonClickHandler(MonoBehaviour sender, EventArgs e) {
			if(m_IsUIEnabled) {
				DispatchEvent(OnBackButtonClick,EventArgs.Empty);
			}
		}

		private void OnShareButtonClickHandler(MonoBehaviour sender, EventArgs e) {
			if(m_IsUIEnabled) {
				DispatchEvent(OnShareButtonClick,EventArgs.Empty);
			}
		}
		
		private void OnPurchaseButtonClickHandler(MonoBehaviour sender, EventArgs e) {
			if(m_IsUIEnabled) {
				DispatchEvent(OnPurchaseButtonClick,EventArgs.Empty);
			}
		}
	}
}
