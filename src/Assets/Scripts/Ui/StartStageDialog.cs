/*
 * Modal dialog that offers to start a level, showing a title built from the level ID, a
 * completed/total message and a progress bar. Awake finds the child objects and hooks up the start
 * and cancel buttons. Their clicks are raised again as OnStartClick and OnCancelClick, but only
 * while the dialog UI is enabled. LevelID and SetProgress store their values and redraw everything
 * only when something changed.
 */
using System;
using UnityEngine;
using Calnevan.Ui;
using Calnevan.Events;

namespace Calnevan.HoroSchool.Ui
{
	public class StartStageDialog : ModalDialog
	{
		private const string START_MESSAGE = "完成度: {0}/{1}";
		private const string START_TITLE = "{0}年班";
		
		private StandardButton m_StartButton;
		private StandardButton m_CancelButton;
		private ProgressBar m_ProgressBar;
		private TextMesh m_MessageTextMesh;
		
		private int m_LevelID;
		private int m_StageCompleted;
		private int m_StageCount;
		
		public EventDispatcher.EventHandler OnStartClick;
		public EventDispatcher.EventHandler OnCancelClick;
		
		public StartStageDialog()
		{
		}
		
		public override void Awake()
		{
			base.Awake();
			m_StartButton = GetGameObject("StartButton").GetComponent<StandardButton>();
			m_CancelButton = GetGameObject("CancelButton").GetComponent<StandardButton>();
			m_ProgressBar = GetGameObject("ProgressBar").GetComponent<ProgressBar>();
			m_MessageTextMesh = GetGameObject("Message").GetComponent<TextMesh>();
			m_StartButton.OnClickEvent += StartButtonClickHandler;
			m_CancelButton.OnClickEvent += CancelButtonClickHandler;
		}
		
		private void StartButtonClickHandler(MonoBehaviour sender, EventArgs e)
		{
			if (m_IsUIEnabled)
        {
				DispatchEvent(OnStartClick, EventArgs.Empty);
			}
		}
		
		private void CancelButtonClickHandler(MonoBehaviour sender, EventArgs e)
		{
			if (m_IsUIEnabled)
			{
				DispatchEvent(OnCancelClick, EventArgs.Empty);
			}
		}
		
		private void UpdateDialogInfo()
		{
			m_MessageTextMesh.text = String.Format(START_MESSAGE, m_StageCompleted.ToString(), m_StageCount.ToString());
			SetDialogTitle(String.Format(START_TITLE, m_LevelID));
			// Progress is a percentage: 3 of 8 stages gives 37.5. A total of zero shows 0 instead
			// of dividing by zero.
			if (m_StageCount > 0)
			{
				float percentage = ((float)m_StageCompleted / (float)m_StageCount) * 100;
				m_ProgressBar.Progress = percentage;
			}
			else
			{
				m_ProgressBar.Progress = 0;
			}
		}
		
		// public 
		public int LevelID
		{
			set
			{
				if(m_LevelID != value)
				{
					m_LevelID  = value;
					UpdateDialogInfo();
				}
			}
		}
		
		public void SetProgress(int stageCompleted, int stageCount)
		{
			// A completed count above the total is ignored, and the previous values stay.
			if (stageCompleted <= stageCount)
			{
				if (stageCompleted != m_StageCompleted || stageCount != m_StageCount)
				{
					m_StageCompleted = stageCompleted;
					m_StageCount = stageCount;
					UpdateDialogInfo();
				}
			}
		}
	}
}
