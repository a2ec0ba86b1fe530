/*
 * Runs the level UI as a stack of screens. Initialize replaces each screen field with a hidden,
 * initialized copy. The Handle methods then push screens onto activeScreens, and PopScreen removes
 * the top one and reshows the screen below it. InitializeForRun hides menus before a run,
 * InitializeInRun shows the HUD and possibly the tutorial, and HandleBackButton picks what the
 * device back key does from the screens that are open. The first instance to wake becomes the
 * static Instance.
 */
using System;
using System.Collections.Generic;
using HyperCasual.Data;
using HyperCasual.Extensions;
using UnityEngine;
using CoinRush.Enums;
using CoinRush.Utilities;
using UnityEngine.UI;
using HyperCasual.PsdkSupport;
using CoinRush.Extensions;

namespace CoinRush.Components
{
	public class LevelInterfaceManager : MonoBehaviour
	{
		//+
		// Public Properties
		//+

		public static LevelInterfaceManager Instance { get; private set; }

		public static bool Exists => Instance != null;

		public RunManager Run => RunManager.Instance;

		/// <summary>
		/// Starts with an empty delegate, so the Invoke in HandleBackButton does not throw when
		/// nothing has subscribed.
		/// </summary>
		public static event Action CloseNoInternetHUD = delegate {  };

		public GameObject StartRunMenu;

		public GameObject LevelCompletedMenu;

		public GameObject LevelFailedMenu;

		public GameObject LevelHud;

		public GameObject LevelReviveHud;

		public GameObject TutorialHud;

		public GameObject RateUsHud;

		public GameObject PauseHud;

		public GameObject SettingsMenu;

		public GameObject QuitHud;

		public GameObject SkinsScreen;

		public GameObject SkinConditionScreen;

		public GameObject PurchaseSkinScreen;
		
		/// <summary>
		/// Sprites for the start panel text: ReturnRun restores index 0 and ReviveRun shows index
		/// 1.
		/// </summary>
		public Sprite[] StartBtn = new Sprite[2];
		
		public void Awake()
		{
			// Only the first instance is stored, and a later instance still runs but is not
			// reachable through Instance.
			if( Instance == null )
				Instance = this;
			
			SDK.instance.IsVideo();
		}

		public void ReviveRun()
		{
			// Finds children by their path under Canvas/Window, so renaming one makes Find return
			// null and this line throw.
			StartRunMenu.transform.Find("Canvas").transform.Find("Window").transform.Find("Logo").gameObject.SetActive(false);
			StartRunMenu.transform.Find("Canvas").transform.Find("Window").transform.Find("Settings").gameObject.SetActive(false);
			StartRunMenu.transform.Find("Canvas").transform.Find("Window").transform.Find("Skins").gameObject.SetActive(false);

			// Shows the revive sprite, and ReturnRun undoes this and the three hides above.
			StartRunMenu.transform.Find("Canvas").transform.Find("Panel-Text").GetComponent<Image>().sprite = StartBtn[1];
		}

		public void ReturnRun()
		{
			StartRunMenu.transform.Find("Canvas").transform.Find("Window").transform.Find("Logo").gameObject.SetActive(true);
			StartRunMenu.transform.Find("Canvas").transform.Find("Window").transform.Find("Settings").gameObject.SetActive(true);
			StartRunMenu.transform.Find("Canvas").transform.Find("Window").transform.Find("Skins").gameObject.SetActive(true);

			StartRunMenu.transform.Find("Canvas").transform.Find("Panel-Text").GetComponent<Image>().sprite = StartBtn[0];
		}

        /// <summary>
        /// The no-internet message counts as a popup even though it is never on the screen stack.
        /// </summary>
        public bool ArePopupsOpen()
        {
            return activeScreens.Count > 0 || noInternetHUDActive;
        }

		public void ShowLevelCompletedMenu()
		{
			PushScreen( LevelCompletedMenu, ScreenPushMode.DeactivatePrevious );

			SDK.instance.Inters();
		}

		/// <summary>
		/// DeactivatePrevious hides the current screen, and KeepPreviousActive leaves it visible
		/// underneath, as the settings and skin screens use. A target is added even if it is
		/// already listed, so pushing one screen twice needs two pops.
		/// </summary>
		private void PushScreen( GameObject target, ScreenPushMode mode = ScreenPushMode.DeactivatePrevious )
		{
			if ( currentScreen != null && mode == ScreenPushMode.DeactivatePrevious )
				currentScreen.SetActive( false );

			if ( tutorialActive )
				TutorialHud.SetActive( false );

			target.SetActive( true );
			activeScreens.Add( target );

			currentScreen = target;
		}

		public void PopScreen()
		{
			// Throws on an empty stack. When the last entry goes, currentScreen keeps pointing at
			// the screen just hidden.
			activeScreens.RemoveAt( activeScreens.Count - 1 );
			currentScreen.SetActive( false );

			if ( activeScreens.Count != 0 )
			{
				currentScreen = activeScreens[activeScreens.Count - 1];

				// Only a screen hidden by a DeactivatePrevious push needs reshowing, and one that
				// was kept active is left as it is.
				if ( !currentScreen.activeSelf )
					currentScreen.SetActive( true );
			}
		}

		public void HandleRateUs()
		{
			Debug.LogFormat( "LevelInterfaceManager::Handling Rate Us" );

			PushScreen( RateUsHud );
		}

		public void HandleSettings()
		{
			Debug.LogFormat( "LevelInterfaceManager::Handling Settings Menu" );

			PushScreen( SettingsMenu, ScreenPushMode.KeepPreviousActive );
		}
		
		public void HandlePause()
		{
			Debug.LogFormat( "LevelInterfaceManager::Handling Pause" );
		
			PushScreen( PauseHud );
		}

		public void HandleRunRevive()
		{
			Debug.LogFormat( "LevelInterfaceManager::Handling Run Failed" );

			PushScreen( LevelReviveHud );

			TutorialHud.SetActiveState( false );
		}

		public void HandleRunFailed()
		{
			Debug.LogFormat( "LevelInterfaceManager::Handling Run Failed after revive counter expire" );

			PushScreen( LevelFailedMenu );
			
			TutorialHud.SetActiveState( false );
		}

		public void HandleSkinScreen(ScreenPushMode pushMode = ScreenPushMode.KeepPreviousActive)
		{
			Debug.LogFormat("LevelInterfaceManager::Handling Skin Screen");

			PushScreen(SkinsScreen, pushMode);
		}

		public void HandleSkinConditionScreen(ScreenPushMode pushMode = ScreenPushMode.KeepPreviousActive)
		{
			Debug.LogFormat("LevelInterfaceManager::Handling Skin Condition Screen");

			PushScreen(SkinConditionScreen, pushMode);
		}

		public void HandlePurchaseSkinScreen()
		{
			Debug.LogFormat("LevelInterfaceManager::Handling Skin Purchase Screen");

			PushScreen(PurchaseSkinScreen);
		}

		public void InitializeForRun()
		{
			Debug.LogFormat( "LevelInterfaceManager::Initializing For Run" );

			// Hides the popup menus but not LevelHud, TutorialHud, SkinsScreen or StartRunMenu,
			// and it does not remove them from activeScreens.
			LevelCompletedMenu.SetActiveState( false );			
			LevelFailedMenu.SetActiveState( false );
			LevelReviveHud.SetActiveState( false );
			RateUsHud.SetActiveState( false );
			PauseHud.SetActiveState( false );
			SettingsMenu.SetActiveState( false );
			QuitHud.SetActiveState( false );
			SkinConditionScreen.SetActiveState(false);
			PurchaseSkinScreen.SetActiveState(false);

			// Only when ConsecutiveRuns is zero is the whole stack cleared and the start menu
			// shown; otherwise the stack entries stay.
			if ( Run.ConsecutiveRuns == 0 )
			{
				if ( currentScreen != null )
				{
					currentScreen.SetActive( false );
					currentScreen = null;
				}

				activeScreens.Clear();

				StartRunMenu.SetActive( true );
				StartRunMenu.GetComponentInChildren<UIComponents.NativeCampaignElement>().Activate();
			}
		}

		public void InitializeInRun()
		{
			Debug.LogFormat( "LevelInterfaceManager::Initializing In Run" );

			// The HUD is pushed only while hidden, so repeated calls do not stack it twice.
			if ( !LevelHud.activeSelf )
				PushScreen( LevelHud );

			StartRunMenu.SetActive( false );
			// Resets the start menu to its normal look in case ReviveRun changed it.
			ReturnRun();
			AttemptTutorial();
		}

		public void Initialize()
		{
			Debug.LogFormat( "LevelInterfaceManager::Initializing" );

			// Each field is replaced by a copy of what it held, so a second call would copy the
			// copies.
			LevelReviveHud = Load( LevelReviveHud );
			LevelCompletedMenu = Load( LevelCompletedMenu );
			LevelFailedMenu = Load( LevelFailedMenu );
			StartRunMenu = Load( StartRunMenu );
			LevelHud = Load( LevelHud );
			TutorialHud = Load( TutorialHud );
			RateUsHud = Load( RateUsHud );
			PauseHud = Load( PauseHud );
			SettingsMenu = Load( SettingsMenu );
			QuitHud = Load( QuitHud );
			SkinsScreen = Load( SkinsScreen );
			SkinConditionScreen = Load(SkinConditionScreen);
			PurchaseSkinScreen = Load(PurchaseSkinScreen);
		}

		private GameObject Load( GameObject target )
		{
			return GameUtilities.InstantiateEntity
				.Perform( target )
				.InitializeAll()
				.SetActiveState( false );
		}

		private void AttemptTutorial()
		{
			LevelFunnelManager funnel_manager = Run.GetComponent<LevelFunnelManager>();

			// The tutorial appears only on level index 0, and tutorialActive is never cleared
			// afterwards, so every later push hides the tutorial HUD.
			if ( funnel_manager.LevelList.CurrentLevel == 0 )
			{
				tutorialActive = true;
				TutorialHud.SetActive( true );
			}

		}

        public List<GameObject> activeScreens;
        private GameObject currentScreen;
 
        private bool tutorialActive;
        private bool noInternetHUDActive;
		
		public void HandleQuitScreen()
		{
			// The back press does nothing unless the SDK reports that exit is supported.
			if ( ASCSDKInterface.Instance.IsSupportExit( ) )
			{
				ASCSDKInterface.Instance.SDKExit();
			}
		}
		
        public void HandleBackButton()
        {
            // Checks go in priority order: with no popup it quits, then the no-internet message
            // closes, then a lone settings, quit or skin screen is popped. A lone screen of any
            // other kind, such as the HUD by itself, makes the press do nothing.
            if(!ArePopupsOpen())
            {
                HandleQuitScreen();
            }
            else if(noInternetHUDActive)
            {
                CloseNoInternetHUD.Invoke();
            }
            else if (activeScreens.Count == 1 && (activeScreens[0].name == SettingsMenu.name || activeScreens[0].name == QuitHud.name 
            || activeScreens[0].name == SkinsScreen.name
            || activeScreens[0].name == SkinConditionScreen.name)
            )
            {
                LevelInterfaceManager.Instance.PopScreen();
            }
            else if (activeScreens.Count != 1)
            {
                // These are separate ifs, so one press can start several actions, and unless
                // RateUsHud is active the top screen is popped as well.
                if (LevelReviveHud.activeSelf)
                {
                    LevelReviveHud.GetComponent<ReviveScreen>().BackClicked();
                }
                
                if (LevelCompletedMenu.activeSelf && !SettingsMenu.activeSelf && !SkinsScreen.activeSelf)
                {
                    RunManager.Instance.StartNextLevel();
                }
                
                if ( LevelFailedMenu.activeSelf && !SettingsMenu.activeSelf )
                {
                    RunManager.Instance.InitializeRetryRun();
                }

                if (RateUsHud.activeSelf)
                {
                    RateUsHud.GetComponent<RateUsHud>().BakcButtonClicked();
                }
                else
                {
                    LevelInterfaceManager.Instance.PopScreen();
                }
            }
        }

        public void ShowNoInternetConnectionMessage()
        {
            // Only NoInternetHudHidden clears this flag; until then ArePopupsOpen stays true and
            // the back key keeps firing CloseNoInternetHUD.
            noInternetHUDActive = true;
            NoInternetHUD.Show();
        }
        public void NoInternetHudHidden()
        {
            noInternetHUDActive = false;
        }

        public void EnablePauseButton()
        {
            LevelHud.GetComponent<EnableCanvasGroup>().EnableButton();
        }
	}
}
