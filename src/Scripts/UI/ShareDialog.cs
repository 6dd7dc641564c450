/*
 * Help-request share dialog. Awake shows a bonus message unless the bonus was already taken today.
 * On Android it enables the LINE, WeChat, Moments and WhatsApp buttons according to which apps
 * SocialManager detects, and elsewhere it greys them out. Each share click, once the UI is
 * enabled, closes the dialog, raises EventHub events around the share call and reports which mode
 * was used. Facebook sharing is handed to the OnFacebookShareClick listener instead.
 */
using UnityEngine;
using System;

using Calnevan.Ui;
using Calnevan.Social;
using Calnevan.Events;

namespace Calnevan.HoroSchool.Ui
{
	public class ShareDialog : ModalDialog
	{
		/// <summary>
		/// {0} is filled with the bonus amount, 30 in Awake.
		/// </summary>
		private const string SHARE_MESSAGE = "今天首次求助可得到{0}金幣！";
		private const string SHARE_TITLE = "向朋友求助";
		
		private const int SHARE_STARTED_EVENT = 131073;
		private const int SHARE_FINISHED_EVENT = 131074;
		
		/// <summary>
		/// Passed in OnShareFinishedEventArgs to tell listeners which channel was used.
		/// </summary>
		private const int SHARE_MODE_WHATSAPP = 1;
		private const int SHARE_MODE_LINE = 2;
		private const int SHARE_MODE_WECHAT = 3;
		private const int SHARE_MODE_MOMENTS = 4;
		private const int SHARE_MODE_FACEBOOK = 5;
		
		private ShareButton m_ShareLINEButton;
		private ShareButton m_ShareMomentsButton;
		private ShareButton m_ShareWeChatButton;
		private ShareButton m_ShareWhatsappButton;
		private ShareButton m_ShareFacebookButton;
		private StandardButton m_ExitButton;
		
		private TextMesh m_MessageTextMesh;

		private PlayerManager m_PlayerManager;
		
		public EventDispatcher.EventHandler OnExitClick;
		public EventDispatcher.EventHandler OnFacebookShareClick;
		
		private SocialManager m_SocialManager;
		
		public override void Awake()
		{
			base.Awake();
			
			m_PlayerManager = PlayerManager.GetInstance();
			
			m_ShareLINEButton = GetGameObject("ShareLINEButton").GetComponent<ShareButton>();
			m_ShareMomentsButton = GetGameObject("ShareMomentsButton").GetComponent<ShareButton>();
			m_ShareWeChatButton = GetGameObject("ShareWeChatButton").GetComponent<ShareButton>();
			m_ShareWhatsappButton = GetGameObject("ShareWhatsappButton").GetComponent<ShareButton>();
			m_ShareFacebookButton = GetGameObject("ShareFBButton").GetComponent<ShareButton>();
			m_ExitButton = GetGameObject("BackButton").GetComponent<StandardButton>();
			
			m_MessageTextMesh = GetGameObject("Message").GetComponent<TextMesh>();
			
			DateTime now = DateTime.Now;
			// Compares the calendar day only, in local time. A last bonus at 23:50 yesterday shows
			// the message today, while one at 08:00 today hides it.
			if(now.Year == m_PlayerManager.LastSharedBonusDateTime.Year && now.Month == m_PlayerManager.LastSharedBonusDateTime.Month && now.Day == m_PlayerManager.LastSharedBonusDateTime.Day)
			{
				m_MessageTextMesh.text = string.Empty;
			}
			else
			{
				m_MessageTextMesh.text = string.Format(SHARE_MESSAGE, 30);
			}
			
			SetDialogTitle(SHARE_TITLE);
			
			// Click handlers are attached only on Android. Elsewhere these four buttons get no
			// handler, not just the grey look.
			if(Application.platform == RuntimePlatform.Android)
			{			
				m_ShareLINEButton.ButtonState = SocialManager.HasLine();
				m_ShareWeChatButton.ButtonState = SocialManager.HasWeChat();
				// Moments is enabled by the WeChat check, the same as the WeChat button.
				m_ShareMomentsButton.ButtonState = SocialManager.HasWeChat();
				m_ShareWhatsappButton.ButtonState = SocialManager.HasWhatsapp();
			
				m_ShareLINEButton.OnClickEvent += ShareLINEButtonClickHandler;
				m_ShareMomentsButton.OnClickEvent += ShareMomentsButtonClickHandler;
				m_ShareWeChatButton.OnClickEvent += ShareWeChatButtonClickHandler;
				m_ShareWhatsappButton.OnClickEvent += ShareWhatsappButtonClickHandler;
			}
			else
			{
				m_ShareLINEButton.ButtonState = false;
				m_ShareWeChatButton.ButtonState = false;
				m_ShareMomentsButton.ButtonState = false;
				m_ShareWhatsappButton.ButtonState = false;
			}
			
			// Facebook is wired on every platform, and its ButtonState is never set here, so it
			// keeps the enabled default.
			m_ShareFacebookButton.OnClickEvent += ShareFacebookButtonClickHandler;
			
			m_ExitButton.OnClickEvent += ExitButtonClickHandler;
		}
		
		private void ShareLINEButtonClickHandler(MonoBehaviour sender, EventArgs e)
		{
			if(m_IsUIEnabled)
			{
				// Close runs first, so the dialog is gone before the share starts. The finished
				// event is sent as soon as ShareScreenInLINE returns, with no result checked. The
				// other share handlers follow the same order.
				Close();
			
				EventHub.DispatchEvent(this, SHARE_STARTED_EVENT, EventArgs.Empty);
			
				SocialManager.ShareScreenInLINE();
				
				EventHub.DispatchEvent(this, SHARE_FINISHED_EVENT, new OnShareFinishedEventArgs(SHARE_MODE_LINE));
			}
		}
		
		private void ShareWhatsappButtonClickHandler(MonoBehaviour sender, EventArgs e)
		{
			if(m_IsUIEnabled)
			{
				Close();
			
				EventHub.DispatchEvent(this, SHARE_STARTED_EVENT, EventArgs.Empty);
			
				SocialManager.ShareScreenInWhatsapp();
				
				EventHub.DispatchEvent(this, SHARE_FINISHED_EVENT, new OnShareFinishedEventArgs(SHARE_MODE_WHATSAPP));
			}
		}
		
		private void ShareWeChatButtonClickHandler(MonoBehaviour sender, EventArgs e)
		{
			if(m_IsUIEnabled)
			{
				Close();
				
				EventHub.DispatchEvent(this, SHARE_STARTED_EVENT, EventArgs.Empty);
			
				SocialManager.ShareScreenInWeChat();
				
				EventHub.DispatchEvent(this, SHARE_FINISHED_EVENT, new OnShareFinishedEventArgs(SHARE_MODE_WECHAT));
			}
		}
		
		private void ShareMomentsButtonClickHandler(MonoBehaviour sender, EventArgs e)
		{
			if(m_IsUIEnabled)
			{
				Close();
				
				EventHub.DispatchEvent(this, SHARE_STARTED_EVENT, EventArgs.Empty);
			
				SocialManager.ShareScreenshotInMoments(string.Empty);
				
				EventHub.DispatchEvent(this, SHARE_FINISHED_EVENT, new OnShareFinishedEventArgs(SHARE_MODE_MOMENTS));
			}
		}
		
		private void ShareFacebookButtonClickHandler(MonoBehaviour sender, EventArgs e)
		{
			if(m_IsUIEnabled)
			{
				// Unlike the other channels, no SHARE_STARTED_EVENT is sent, and the share itself
				// is left to the OnFacebookShareClick listener.
				Close();
				
				DispatchEvent(OnFacebookShareClick, EventArgs.Empty);
				
				EventHub.DispatchEvent(this, SHARE_FINISHED_EVENT, new OnShareFinishedEventArgs(SHARE_MODE_FACEBOOK));
			}
		}
		
		private void ExitButtonClickHandler(MonoBehaviour sender, EventArgs e)
		{
			// This handler does not close the dialog; that is left to OnExitClick's listener.
			if(m_IsUIEnabled)
			{
				DispatchEvent(OnExitClick, EventArgs.Empty);
			}
		}
	}
}
