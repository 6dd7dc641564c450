/*
 * Runs the loading scene in a fixed order of steps, each triggered by an event. SceneOnAwake
 * caches the manager singletons and looks up the scene objects. It wires the button and dialog
 * callbacks and shows the start button only if GameUpdateUtility reports the game as updated. It
 * then registers eight keys on EventHub, and on Android it also starts notifications. HandleEvent
 * does the rest: the finished question update shows the version, logo and an ad or announcement,
 * then starts the Facebook connector. Facebook results either start FacebookManager or show the
 * login button, and every path ends by showing the start button, whose handler loads GameStage or
 * Map.
 */
using UnityEngine;
using DebugUtils = Calnevan.Utils.DebugUtils;
using System;
using System.Text.RegularExpressions;
using Calnevan.Events;
using Calnevan.HoroSchool.Advertisement;
using Calnevan.HoroSchool.Announcement;
using Calnevan.HoroSchool.Events;
using Calnevan.HoroSchool.Social.Facebook;
using Calnevan.HoroSchool.Ui;
using Calnevan.HoroSchool.Utils;
using Calnevan.Notification;
using Calnevan.Social.Facebook;

namespace Calnevan.HoroSchool.View
{
    public class LoadingSceneDirector : SceneDirector, IEventListener
    {
        private const float LOADING_BAR_WIDTH = 980;
        private const float LOADING_BAR_HEIGHT = 80;
        
        private const float BLINKING_TIMER = 60f;

        /// <summary>
        /// Keys registered on EventHub in SceneOnAwake and removed in SceneOnDestroy; HandleEvent
        /// switches on these.
        /// </summary>
        private const int CONFIGURATION_CHANGED_EVENT = 65538;
        private const int QUESTION_UPDATE_FINISHED_EVENT = 65539;
        private const int FACEBOOK_INIT_COMPLETED_EVENT = 262145;
        private const int FACEBOOK_LOGIN_FAILED_EVENT = 262146;
        private const int FACEBOOK_LOGIN_COMPLETED_EVENT = 262147;
        private const int FACEBOOK_PROCESS_COMPLETED_EVENT = 262148;
        private const int FACEBOOK_PROGRESS_COMPLETED_EVENT = 393217;
        private const int FACEBOOK_PROGRESS_FAILED_EVENT = 393218;

        /// <summary>
        /// A player on level 1, stage 1 with no completed stages counts as new, and
        /// StartButtonClickHandler sends them to GameStage instead of Map.
        /// </summary>
        private const int START_LEVEL_ID = 1;
        private const int START_STAGE_ID = 1;

        private GUIStyle m_ButtonStyle;
        private UnityEngine.WWW m_CheckUpdateRequest;

        private GameUpdateUtility m_GameUpdateUtility;
        
        public GUISkin m_LoadingBarSkin;

        private MainMenuButton m_StartButton;

        private PlayerManager m_PlayerManager;

        private FacebookConnector m_FacebookConnector;

        private FacebookManager m_FacebookManager;

        private GameObject m_StartButtonGameObject;

        private ExitDialog m_ExitDialog;

        private GameObject m_ExitDialogGameObject;

        private StandardButton m_FacebookLoginButton;

        private AnnouncementManager m_AnnouncementManager;

        private AnnouncementDialog m_AnnouncementDialog;

        private GameObject m_AnnouncementDialogGameObject;

        private GameObject m_LogoGameObject;

        private TextMesh m_VersionText;

        /// <summary>
        /// Assigned in HandleEvent and again in DisplayAdvertisement, before the ad dialog can be
        /// shown, so AdvertisementClickHandler always finds it set.
        /// </summary>
        private Calnevan.HoroSchool.Advertisement.AdvertisementManager m_AdvertisementManager;

        private AdvertisementDialog m_AdvertisementDialog;

        private GameObject m_AdvertisementDialogGameObject;

        public LoadingSceneDirector() : base()
        {
            
        }
        
        /// <summary>
        /// Each case casts args to its event-specific type, so raising one of these keys with
        /// another EventArgs type throws InvalidCastException.
        /// </summary>
        public void HandleEvent(object sender, int key, EventArgs args)
        {            
            switch(key)
            {                
                // Game patch flow.
                case QUESTION_UPDATE_FINISHED_EVENT:
                    DebugUtils.Log("Finished updating questions...");
                    // For example, with BUILD_VERSION 1.2 and question version 5 the text reads
                    // "V1.2 Q5".
                    m_VersionText.text = "V" + Configuration.BUILD_VERSION
                                        + " Q" + ((OnQuestionUpdateFinishedEventArgs)args).version.ToString();
                    DisplayLogo();
                    
                    m_AdvertisementManager = AdvertisementManager.GetInstance();
                    
                    // An ad needs both connectivity and an available ad. When an ad is shown, the
                    // announcement waits for AdvertisementDialogCloseButtonHandler; otherwise it
                    // is checked immediately.
                    if (HasConnectivity && m_AdvertisementManager.HasAdvertisement())
                    {
                        DisplayAdvertisement();                        
                    }
                    else
                    {
                        DisplayAnnouncement();
                    }
                    
                    // Starts Facebook whichever dialog is open; the result comes back as
                    // FACEBOOK_INIT_COMPLETED_EVENT.
                    InitFacebookConnector();                    
                    break;                
                // Finished Game patch flow.
                
                // Facebook flow.
                case FACEBOOK_INIT_COMPLETED_EVENT:
                    FacebookConnectorEventArgs faceBookCheckLoginStatusEventArg = (FacebookConnectorEventArgs)args;
                                        
                    // When already logged in, the start button stays as SceneOnAwake left it until
                    // FacebookManager raises a completion or progress event. Otherwise the player
                    // can log in or start at once.
                    if (faceBookCheckLoginStatusEventArg.IsLoggedIn)
                    {                        
                        InitFacebookManager();
                    }
                    else
                    {
                        SetFacebookButtonState(true);
                        SetStartButtonState(true);
                    }
                    
                    break;
                    
                case FACEBOOK_LOGIN_COMPLETED_EVENT:
                    FacebookConnectorEventArgs facebookOnLoginEventArg = (FacebookConnectorEventArgs)args;
                    DebugUtils.Log("FacebookConnectorEvent.ON_LOGIN_COMPLETED " + facebookOnLoginEventArg.IsLoggedIn);
                    
                    // Hidden whatever the result; only the failed-login branch below shows it
                    // again, so a successful login cannot be retried.
                    m_FacebookLoginButton.gameObject.SetActive(false);
                    
                    if (facebookOnLoginEventArg.IsLoggedIn)
                    {
                        InitFacebookManager();
                    }
                    else
                    {
                        SetFacebookButtonState(true);
                        SetStartButtonState(true);
                    }
                    
                    break;
                    
                // Re-enables only the start button; the Facebook button keeps its current state.
                case FACEBOOK_PROCESS_COMPLETED_EVENT:                                        
                    SetStartButtonState(true);
                    break;                              
                // Finished Facebook flow.
                    
                // Handler FacebookConnector request error & the end of the progress sync.
                case FACEBOOK_LOGIN_FAILED_EVENT:
                // These three keys share one branch: the login button is removed and the player
                // can start without Facebook.
                case FACEBOOK_PROGRESS_COMPLETED_EVENT:
                case FACEBOOK_PROGRESS_FAILED_EVENT:
                    SetFacebookButtonState(false);
                    SetStartButtonState(true);
                    break;
                // Finished handler FacebookConnector request error & the end of the progress sync.

                case CONFIGURATION_CHANGED_EVENT:
                    break;
            }
        }
        
        /// <summary>
        /// Removes exactly the keys registered in SceneOnAwake, so the hub no longer calls into a
        /// destroyed director.
        /// </summary>
        override protected void SceneOnDestroy()
        {
            EventHub.UnregisterEvent(CONFIGURATION_CHANGED_EVENT, this);
            EventHub.UnregisterEvent(QUESTION_UPDATE_FINISHED_EVENT, this);
            EventHub.UnregisterEvent(FACEBOOK_INIT_COMPLETED_EVENT, this);
            EventHub.UnregisterEvent(FACEBOOK_LOGIN_COMPLETED_EVENT, this);
            EventHub.UnregisterEvent(FACEBOOK_LOGIN_FAILED_EVENT, this);
            EventHub.UnregisterEvent(FACEBOOK_PROCESS_COMPLETED_EVENT, this);
            EventHub.UnregisterEvent(FACEBOOK_PROGRESS_COMPLETED_EVENT, this);
            EventHub.UnregisterEvent(FACEBOOK_PROGRESS_FAILED_EVENT, this);
        }
        
        override protected void SceneOnAwake() 
        {
            m_PlayerManager = PlayerManager.GetInstance();
            m_FacebookConnector = FacebookConnector.GetInstance();
            m_FacebookManager = FacebookManager.GetInstance();
            m_AnnouncementManager = AnnouncementManager.GetInstance();
            
            // GameObject.Find returns null for a missing object, and the next line would then
            // throw NullReferenceException.
            this.m_StartButtonGameObject = GameObject.Find("startButton/button");            
            m_StartButton = m_StartButtonGameObject.GetComponent<MainMenuButton>();
            // Assignment replaces any earlier click handler, while the exit dialog below uses +=
            // and adds to its handlers.
            m_StartButton.OnClickEvent = this.StartButtonClickHandler;
            
            this.m_ExitDialogGameObject = GetGameObject("ExitDialog");
            m_ExitDialog = m_ExitDialogGameObject.GetComponent<ExitDialog>();
            m_ExitDialog.OnCancelClick += this.ExitDialogCancelClickHandler;
            m_ExitDialog.OnExitClick += this.ExitDialogExitClickHandler;   
            
            this.m_FacebookLoginButton = GetGameObject("FacebookLoginButton/Button").GetComponent<StandardButton>();
            this.m_FacebookLoginButton.OnClickEvent = this.FacebookButtonClickHandler;
            // Starts hidden; it appears only when Facebook reports the player as not logged in.
            this.m_FacebookLoginButton.gameObject.SetActive(false);
            
            this.m_AnnouncementDialogGameObject = GetGameObject("AnnouncementDialog");
            this.m_AnnouncementDialog = m_AnnouncementDialogGameObject.GetComponent<AnnouncementDialog>();
            this.m_AnnouncementDialog.OnCloseClick = this.AnnouncementDialogCloseButtonHandler;                        
            
            this.m_AdvertisementDialogGameObject = GetGameObject("AdvertisementDialog");
            this.m_AdvertisementDialog = m_AdvertisementDialogGameObject.GetComponent<AdvertisementDialog>();
            this.m_AdvertisementDialog.OnCloseClick = this.AdvertisementDialogCloseButtonHandler;
            
            this.m_LogoGameObject = this.GetGameObject("logo");            
            this.m_VersionText = GetGameObject("VersionText").GetComponent<TextMesh>();            
                       
            m_GameUpdateUtility = gameObject.GetComponent<GameUpdateUtility>();
            
            // Without an update the start button stays hidden until the Facebook flow in
            // HandleEvent shows it.
            if (m_GameUpdateUtility.IsGameUpdated)
            {
                m_StartButtonGameObject.SetActive(true);                
            }
            else
            {
                m_StartButtonGameObject.SetActive(false);
            }
            
            // Registration comes after every field is assigned, because HandleEvent uses those
            // fields as soon as an event arrives.
            EventHub.RegisterEvent(CONFIGURATION_CHANGED_EVENT, this);
            EventHub.RegisterEvent(QUESTION_UPDATE_FINISHED_EVENT, this);
            EventHub.RegisterEvent(FACEBOOK_INIT_COMPLETED_EVENT, this);
            EventHub.RegisterEvent(FACEBOOK_LOGIN_COMPLETED_EVENT, this);
            EventHub.RegisterEvent(FACEBOOK_LOGIN_FAILED_EVENT, this);
            EventHub.RegisterEvent(FACEBOOK_PROCESS_COMPLETED_EVENT, this);
            EventHub.RegisterEvent(FACEBOOK_PROGRESS_COMPLETED_EVENT, this);
            EventHub.RegisterEvent(FACEBOOK_PROGRESS_FAILED_EVENT, this);
            
            if (Application.platform == RuntimePlatform.Android)
            {
                NotificationManager.StartNotificationService();
                
                // Requests GCM registration only once; the second string is the name of the public
                // OnRegisteredGCMHandler method below.
                if (!NotificationManager.HasRegisteredGCM())
                {
                    NotificationManager.RegisterGCMForPushingNotification("LoadingSceneDirector", "OnRegisteredGCMHandler");
                }                
            }            
        }
        
        /// <summary>
        /// Back opens the exit confirmation instead of leaving the scene.
        /// </summary>
        override protected void OnBack()
        {
            this.ShowExitDialog();
        }
        
        private void DisplayLogo()
        {
            this.m_LogoGameObject.SetActive(true);
        }
        
        private void DisplayAnnouncement()
        {
            // Shows the announcement dialog only when the manager reports a new announcement;
            // otherwise nothing is shown.
            if (m_AnnouncementManager.HasNewAnnouncement())
            {
                ShowAnnouncement();
            }
        }
        
        private void SetStartButtonState(bool isVisible)
        {
            this.m_StartButtonGameObject.SetActive(isVisible);
        }
        
        private void SetFacebookButtonState(bool isVisible)
        {
            this.m_FacebookLoginButton.gameObject.SetActive(isVisible);
        }
        
        private void StartButtonClickHandler(MonoBehaviour sender, EventArgs args)
        {
            // A null player manager falls through to the Map scene.
            if (m_PlayerManager != null &&
                m_PlayerManager.CurrentLevelID == START_LEVEL_ID &&
                m_PlayerManager.CurrentStageID == START_STAGE_ID &&
                m_PlayerManager.CompletedStages.Count == 0)
            {
                this.m_Director.SetScene(ApplicationDirector.SceneID.GameStage);
            }
            else
            {
                this.m_Director.SetScene(ApplicationDirector.SceneID.Map);   
            }
        }
        
        private void ShowExitDialog()
        {
            this.m_ExitDialog.Show();
        }
        
        private void HideExitDialog()
        {
            this.m_ExitDialog.Hide();
        }        
        
        private void ExitDialogCancelClickHandler(MonoBehaviour sender, EventArgs e)
        {
            this.HideExitDialog();
        }
        
        private void ExitDialogExitClickHandler(MonoBehaviour sender, EventArgs e)
        {
            // Application.Quit has no effect in the Unity editor.
            Application.Quit();
        }
        
        private void ShowAnnouncement()
        {
            this.m_AnnouncementDialog.SetTitle(this.m_AnnouncementManager.GetTitle());
            this.m_AnnouncementDialog.SetDate(this.m_AnnouncementManager.GetDate());
            
            // Turns escape sequences such as \n in the stored content into real characters; an
            // unrecognized escape makes Regex.Unescape throw.
            string message = Regex.Unescape(this.m_AnnouncementManager.GetContent());
            
            this.m_AnnouncementDialog.SetMessage(message);
            this.m_AnnouncementDialog.Show();
        }
        
        private void AnnouncementDialogCloseButtonHandler(MonoBehaviour sender, EventArgs e)
        {            
            this.m_AnnouncementDialog.Hide();
            
            // Copies LastAnnouncementId into PreviousAnnouncementId on close; HasNewAnnouncement
            // then decides whether DisplayAnnouncement shows the dialog on a later visit.
            this.m_AnnouncementManager.PreviousAnnouncementId = this.m_AnnouncementManager.LastAnnouncementId;
        }
        
        private void DisplayAdvertisement()
        {
            // The dialog is shown before its image URL is set, and the click handler is assigned
            // with =, replacing any earlier one.
            m_AdvertisementDialog.Show();
            
            m_AdvertisementManager = Calnevan.HoroSchool.Advertisement.AdvertisementManager.GetInstance();
            m_AdvertisementDialog.SetImageFromURL(m_AdvertisementManager.GetImageUrl());
            
            m_AdvertisementDialog.OnAdvertisementClick = this.AdvertisementClickHandler;
        }
        
        private void AdvertisementDialogCloseButtonHandler(MonoBehaviour sender, EventArgs e)
        {
            m_AdvertisementDialog.Hide();
            
            // Closing the ad leads into the announcement check, so both can appear one after the
            // other.
            DisplayAnnouncement();
        }
        
        private void AdvertisementClickHandler(MonoBehaviour sender, EventArgs e)
        {            
            Application.OpenURL(m_AdvertisementManager.GetImageTargetUrl());
        }
        
        protected bool HasConnectivity
        {
            get {
                // True for LAN or carrier reachability and false for NotReachable; it reports the
                // network type and does not test a real connection.
                return
                    Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork ||
                    Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork;
            }
        }
        
        private void InitFacebookConnector()
        {
            m_FacebookConnector.Init();
        }
        
        private void FacebookButtonClickHandler(MonoBehaviour sender, EventArgs e)
        {
            // Both buttons are hidden during login, so the player cannot start or log in again
            // until a result event shows them.
            this.SetStartButtonState(false);
            this.SetFacebookButtonState(false);
            this.m_FacebookConnector.Login();
        }
        
        private void InitFacebookManager()
        {
            this.m_FacebookManager.Init();
        }
        
        public void OnRegisteredGCMHandler(string hasRegistered)
        {            
            // bool.Parse accepts "true" or "false" in any case and throws FormatException for any
            // other string.
            NotificationManager.SetHasRegisteredGCM(bool.Parse(hasRegistered));            
        }
    }
}
