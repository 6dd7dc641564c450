/*
 * Modal dialog with a message and one confirm button, whose click is raised again as
 * OnConfirmClick. Awake finds the Message and ConfirmButton children. SetMessage stores the text
 * and shows it once the text mesh exists, and Start shows it again.
 */
using System;
using UnityEngine;
using Calnevan.Ui;

namespace Calnevan.HoroSchool.Ui
{
	public class StandardDialog : ModalDialog
	{
		private string m_Message;
		StandardButton m_ConfirmButton;
		TextMesh m_MessageTextMesh;
		
		public Calnevan.Events.EventDispatcher.EventHandler OnConfirmClick;
		
		public StandardDialog()
		{
		}
		
		public override void Awake()
		{
			base.Awake();
			m_MessageTextMesh = GetGameObject("Message").GetComponent<TextMesh>();
			m_ConfirmButton = GetGameObject("ConfirmButton").GetComponent<StandardButton>();
			// Plain assignment replaces any handler already attached to the button's click event.
			m_ConfirmButton.OnClickEvent = ConfirmButtonClickHandler;
		}
		
		public void Start()
		{
			UpdateMessage();
		}
		
		public void SetTitle(String title)
		{
			SetDialogTitle(title);
		}
		
		private void UpdateMessage()
		{
			if (m_MessageTextMesh)
			{
				m_MessageTextMesh.text = m_Message;
			}
		}
		
		public void SetMessage(String message)
		{
			if (m_Message != message)
			{
				m_Message = message;
				UpdateMessage();
			}
		}
		
		private void ConfirmButtonClickHandler(MonoBehaviour sender, EventArgs args)
		{
			DispatchEvent(OnConfirmClick, EventArgs.Empty);
		}
	}
}
