/*
 * Drives the main menu. On start it applies the saved no-ads and sound settings, the localized
 * texts and the chosen background. It also handles the menu buttons, the settings, and the results
 * from the store and the ads. Only one popup is tracked, in _curPopupType: OpenPopup closes the
 * current one first, ClosePopup hides the recorded one and resets it to NULL, and Escape opens the
 * exit popup or closes the open one. Play and Shop store the target scene under LOADING_SCENE_NAME
 * and load the Loading scene, which reads that name.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class MainManager : MonoBehaviour
{
  public static MainManager _instance;
  public Image NoAdsImage;
  
  public Image UnityAds;
  public ParticleSystem UnityAdsFinishParticle;
  public void UnityAdsFinished()
  {
    // Adds 100 bubbles and saves them to PlayerPrefs at once, so the reward survives a restart;
    // the ad button is then hidden.
    AssetContainer.Bubble+=100;
    PlayerPrefs.SetInt("BUBBLE",AssetContainer.Bubble);
    UnityAds.gameObject.SetActive(false);
    UnityAdsFinishParticle.Play();
  }
  // TITLE TAKIKOS
  public Image TakikoImage1, TakikoImage2, TakikoImage3, TakikoImage4;
  public Image Whole;
  
  // BACKGROUND
  public Image Background;
  
  void Awake ()
  {
    _instance = this;
  }
  
  // ......................................................................................
  void OnDestroy ()
  {
    _instance = null;
  }
  
  /// <summary>
  /// NULL means no popup is open; Update and ClosePopup both depend on this.
  /// </summary>
  E.POPUP_TYPE _curPopupType = E.POPUP_TYPE.NULL;
  
  // TUTORIAL UI
  public Text[] TutorialTex;
  
  // ANALYTICS UI
  public Text[] AnalyticsTex;
  
  // EXIT UI
  public Text[] ExitTex;
  
  void Start ()
  {
    
    // A stored NOADS of 1 marks the purchase as made, so the button is hidden.
    if (PlayerPrefs.GetInt ("NOADS", 0) == 1) {
      NoAdsImage.gameObject.SetActive (false);
    }
    InitSfxOnOff ();
    
    MainScene_Localizing ();
  
    /* === Set Image === */
    
    FirstImageSet();
  }
  
  public void FirstImageSet (){
    // NowBackGround 0 to 4 picks the tint; any other value leaves Whole's colour unchanged but is
    // still used to index BackGroundSprite.
    switch (AssetContainer.NowBackGround) {
    case 0:
      Whole.color = AssetContainer._Whole_Pink;
      break;
    case 1:
      Whole.color = AssetContainer._Whole_SkyBlue;
      break;
    case 2:
      Whole.color = AssetContainer._Whole_Green;
      break;
    case 3:
      Whole.color = AssetContainer._Whole_Purple;
      break;
    case 4:
      Whole.color = AssetContainer._Whole_Blue;
      break;
    }
    Background.sprite = AssetContainer._instance.BackGroundSprite[AssetContainer.NowBackGround];
    }
  
  public void MainScene_Localizing ()
  {
    // Language entries 0 to 11 go in order to six tutorial, three analytics and three exit texts,
    // so the arrays need at least those sizes.
    TutorialTex [0].text = (DataIOUtil.GetLanguage (0));
    TutorialTex [1].text = (DataIOUtil.GetLanguage (1));
    TutorialTex [2].text = (DataIOUtil.GetLanguage (2));
    TutorialTex [3].text = (DataIOUtil.GetLanguage (3));
    TutorialTex [4].text = (DataIOUtil.GetLanguage (4));
    TutorialTex [5].text = (DataIOUtil.GetLanguage (5));
    AnalyticsTex [0].text = (DataIOUtil.GetLanguage (6));
    AnalyticsTex [1].text = (DataIOUtil.GetLanguage (7));
    AnalyticsTex [2].text = (DataIOUtil.GetLanguage (8));
    ExitTex [0].text = (DataIOUtil.GetLanguage (9));
    ExitTex [1].text = (DataIOUtil.GetLanguage (10));
    ExitTex [2].text = (DataIOUtil.GetLanguage (11));
    
  }
  
  // .......................................................................
  // SETTING SFX BUTTON
  public Image _SfxButtonImage;
  public Sprite _SfxOnSprite;
  public Sprite _SfxOffSprite;
  
  void InitSfxOnOff ()
  {
    // A stored value other than "ON" or "OFF" matches neither case and leaves the volume and the
    // sprite as they were.
    string onOff = PlayerPrefs.GetString ("SFXSOUND", "ON");
  
    switch (onOff) {
    case "ON":
      SoundManager._instance._sfxAudioSource.volume = 1.0f;
      _SfxButtonImage.sprite = _SfxOnSprite;
      break;
    case "OFF":
      SoundManager._instance._sfxAudioSource.volume = 0.0f;
      _SfxButtonImage.sprite = _SfxOffSprite;
      break;
    }
  }
  
  // .......................................................................
  public void BUTTON_Play ()
  {
  	SoundManager._instance.PlaySfx_Button ();
  	// Only the scene name is stored here; the Loading scene reads it and loads that scene.
  	PlayerPrefs.SetString("LOADING_SCENE_NAME","Game");
  	Application.LoadLevel ("Loading");
  	return;
  }
  
  // ......................................................................
  public void BUTTON_Tutorial ()
  {
  	SoundManager._instance.PlaySfx_Button ();
  	OpenPopup (E.POPUP_TYPE.TUTORIAL);
  }
  
  // ......................................................................
  public void BUTTON_Setting ()
  {
  	SoundManager._instance.PlaySfx_Button ();
  	OpenPopup (E.POPUP_TYPE.SETTING);
  }

  // ......................................................................
  public void BUTTON_Shop ()
  {
  	SoundManager._instance.PlaySfx_Button ();
  	PlayerPrefs.SetString("LOADING_SCENE_NAME","Shop");
  	Application.LoadLevel ("Loading");
  }

  // .......................................................................
  public void BUTTON_OpenExitPopUP ()
  {
  	SoundManager._instance.PlaySfx_Button ();
  	OpenPopup (E.POPUP_TYPE.EXIT);
  }
  
	
  // EtcButton
  public void EtcButton_NoAds ()
  {
    // Ads are removed only when billing reports the purchase paid.
    Billing.Purchase ("noads", (bool paid) => {
      if (paid) {
        // Runs in the billing callback, so ads are removed only after a paid purchase.
        AssetContainer._instance.BuyNoAds ();
      }
    });
  }
  
  public void EtcButton_UnityAds ()
  {
    // The reward is given only for an ad watched to the end.
    Advertisement.Show ((ShowResult result) => {
      if (result == ShowResult.Finished) {
        UnityAdsFinished ();
      }
    });
  }
  
  public void EtcButton_ExitGame ()
  {
  	Application.Quit ();
  }
  
  public void SettingButton_Rate ()
  {
  	Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.swipegame");
  }

  public void SettingButton_FaceBook ()
  {
    // Systems set to Korean open a separate page.
    if (Application.systemLanguage == SystemLanguage.Korean) {
      Application.OpenURL ("https://social.example/studio-kr/");
    } else {
      Application.OpenURL ("https://social.example/studio/");
    }
  }
  
  // SETTING BUTTON
  public void SettingButton_Language ()
  {
  		OpenPopup (E.POPUP_TYPE.LANGUAGE);
  }
  
  public void SettingButton_Share ()
  {
  	AndroidSocialGate.StartShareIntent ("POPOPOPO!", "https://play.google.com/store/apps/details?id=com.example.swipegame", string.Empty);
  }

  public void SettingButton_Analytics ()
  {
  		OpenPopup (E.POPUP_TYPE.ANALYTICS);
  }

  // SETTING BUTTON
  public void SettingButton_ToggleSoundOnOff ()
  {
    // Flips the volume, the button sprite and the saved value together, so InitSfxOnOff restores
    // the same state on the next start.
    string onOff = PlayerPrefs.GetString ("SFXSOUND", "ON");
    
    switch (onOff) {
    case "ON":
      SoundManager._instance._sfxAudioSource.volume = 0.0f;
      _SfxButtonImage.sprite = _SfxOffSprite;
      PlayerPrefs.SetString ("SFXSOUND", "OFF");
      break;
    case "OFF":
      SoundManager._instance._sfxAudioSource.volume = 1.0f;
      _SfxButtonImage.sprite = _SfxOnSprite;
      PlayerPrefs.SetString ("SFXSOUND", "ON");
      break;
    }
  }
  
  // ...................................................................................
  // LANGUAGE BUTTON
  public void SetLanguage (string Language)
  {
    // Texts are applied again right after the language changes, then the language popup is closed.
    DataIOUtil.SetLanguageLocalizing (Language);
    
    MainScene_Localizing ();
    ClosePopup ();
  }
  
  // ..................................................................................
  // STATUS PROGRESS BUTTON
  public Image LeaderBoard_Image, Achievement_Image;
  
  public void GoogleOnOff ()
  {
    
    // The leaderboard image's active state decides the toggle, and the achievement image follows
    // it.
    if (!LeaderBoard_Image.gameObject.activeSelf) {
      LeaderBoard_Image.gameObject.SetActive (true);
      Achievement_Image.gameObject.SetActive (true);
    } else {
      LeaderBoard_Image.gameObject.SetActive (false);
      Achievement_Image.gameObject.SetActive (false);
    }
  }
  
  public void LeaderBoard ()
  {
    GameNetworkManager.showLeaderBoard_POPOScore ();
  }
  
  public void Achivement ()
  {
    GameNetworkManager.showAchievements ();
  }
  
  // ..............................................................................
  /* ====== POPUP ======= */
  
  // POPUP UI
  public Image ExitPopUp;
  public Image TutorialPopUp;
  public Image SettingPopUp;
  public Image AnalyticsPopUp;
  public Image LanguagePopUP;
  
  public void OpenPopup (E.POPUP_TYPE _type)
  {
    // Closing first keeps at most one popup visible.
    ClosePopup ();
    
    // Play time is saved each time any popup opens.
    PlayerPrefs.SetInt ("PLAYTIME", AssetContainer.PlayTime);
    
    switch (_type) {
    case E.POPUP_TYPE.EXIT:
      _curPopupType = E.POPUP_TYPE.EXIT;
      ExitPopUp.gameObject.SetActive (true);	
      break;
    case E.POPUP_TYPE.TUTORIAL:
      _curPopupType = E.POPUP_TYPE.TUTORIAL;
      TutorialPopUp.gameObject.SetActive (true);	
      break;
    case E.POPUP_TYPE.SETTING:
      _curPopupType = E.POPUP_TYPE.SETTING;
      SettingPopUp.gameObject.SetActive (true);
      break;
    case E.POPUP_TYPE.ANALYTICS:
      _curPopupType = E.POPUP_TYPE.ANALYTICS;
      AnalyticsPopUp.gameObject.SetActive (true);
      // PlayTime is in seconds: 125 shows as "2M5S".
      PlayTimeTex.text = (AssetContainer.PlayTime / 60) + "M" + AssetContainer.PlayTime % 60 + "S";
      HowManyPlayTex.text = "" + AssetContainer.HowManyPlay;
      BestScoreTex.text = "" + AssetContainer.BestScore;
      break;
    case E.POPUP_TYPE.LANGUAGE:
      _curPopupType = E.POPUP_TYPE.LANGUAGE;
      LanguagePopUP.gameObject.SetActive (true);	
      break;
    }
  }
  
  public Text PlayTimeTex, HowManyPlayTex, BestScoreTex;
  
  public void ClosePopup ()
  {
    switch (_curPopupType) {
    case E.POPUP_TYPE.EXIT:
      ExitPopUp.gameObject.SetActive (false);
      break;
    case E.POPUP_TYPE.TUTORIAL:
      TutorialPopUp.gameObject.SetActive (false);
      break;
    case E.POPUP_TYPE.SETTING:
      SettingPopUp.gameObject.SetActive (false);
      break;
    case E.POPUP_TYPE.ANALYTICS:
      AnalyticsPopUp.gameObject.SetActive (false);
      break;
    case E.POPUP_TYPE.LANGUAGE:
      _curPopupType = E.POPUP_TYPE.LANGUAGE;
      LanguagePopUP.gameObject.SetActive (false);	
      break;
    }
    
    // Reset after the switch, so any closed popup leaves the state at NULL.
    _curPopupType = E.POPUP_TYPE.NULL;
  }
  
  // ......................................................................................
  void Update ()
  {
    
    // Escape is also the Android back button; with no popup it asks to exit, otherwise it closes
    // the popup.
    if (Input.GetKeyDown (KeyCode.Escape)== true) {
      if (_curPopupType == E.POPUP_TYPE.NULL) {
        OpenPopup (E.POPUP_TYPE.EXIT);
      } else {
        ClosePopup ();
      }
    }
  }


}
