/*
 * Drives the in-game scene's UI: the pause and restart pop-ups, the end-of-round score panel, the
 * sound-effect toggle, the tutorial text and the colored burst particles. Start paints the
 * background and bubble count from AssetContainer, applies the saved SFX state, and fills the
 * tutorial labels from the localization sheet. On a first run it also pauses the game and opens
 * the tutorial. Pausing sets Time.timeScale to 0 and closing the pause pop-up sets it back to 1,
 * and Escape toggles between them. Best score, play count, bubbles and the SFX state are kept in
 * PlayerPrefs, and the static _instance lets other scripts reach this component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour {
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it points at a live component only while the game
    /// scene's instance exists.
    /// </summary>
    public static UIManager _instance;

    public Image Whole;
    public Image BackGround;

    /// <summary>
    /// Each array is indexed by AssetContainer.NowTakikoPopParticle, so it needs more entries than
    /// that index.
    /// </summary>
    public ParticleSystem[] TakikoPopParticle_UP;
    public ParticleSystem[] TakikoPopParticle_LEFT;
    public ParticleSystem[] TakikoPopParticle_RIGHT;
    public ParticleSystem[] TakikoPopParticle_DOWN;

    public Material ParticleMaterial;
    /// <summary>
    /// Start colors chosen by ActiveParticle from the color name it receives.
    /// </summary>
    private Color32 _Purple = new Color32(171, 37, 204, 255);
    private Color32 _Yellow = new Color32(255, 255, 153, 255);
    private Color32 _Red = new Color32(239, 67, 67, 255);
    private Color32 _Blue = new Color32(75, 97, 224, 255);
    private Color32 _Grey = new Color32(153, 153, 153, 255);
    private Color32 _Pink = new Color32(255, 0, 255, 255);

    public Image PausePopUP;

    public Image RestartPopUP;
    public Text RestartPopUp_ScoreTex;
    public Text RestartPopUp_BestScoreTex;
    public Text RestartPopUp_BubbleTex;
    public Image RestartPopUP_StarReward;

    public Image TutorialPopUp;
    public Image RewardImage;
    public Sprite[] RewardSprites;

    public Image _SfxButtonImage;
    public Sprite _SfxOnSprite;
    public Sprite _SfxOffSprite;

    public Text[] TutorialTexes;

    void Awake(){
         _instance = this;
    }

     void OnDestroy(){
         _instance = null;
    }

    /// <summary>
    /// A timeScale of 0 stops scaled time, while Update and UI input keep running, which is what
    /// lets the pop-up and Escape unpause.
    /// </summary>
    public void Button_Pause(){
        // Game Pause
        Time.timeScale = 0;
        PausePopUP.gameObject.SetActive(true);
    }

    /// <summary>
    /// Shows the round-end panel and counts one play on every call, saving the count right away.
    /// </summary>
    public void SetRestartPopUp_UI(){
        RestartPopUP.gameObject.SetActive(true);
        RestartPopUp_ScoreTex.text = "SCORE:" + GameManager._instance.ScoreInt.ToString();

        AssetContainer.HowManyPlay +=1;
        // The 200f divisor forces float division: a score of 50 gives 0.25, and with an int
        // divisor any score under 200 would give 0. Image.fillAmount clamps values above 1 to a
        // full bar.
        RestartPopUP_StarReward.fillAmount = GameManager._instance.ScoreInt/200f;
        PlayerPrefs.SetInt("HOWMANYPLAY", AssetContainer.HowManyPlay);

        // Only a new best submits the score and checks achievements. Each threshold reached makes
        // its own call, so a score of 120 checks both OVER_50 and OVER_100.
        if(GameManager._instance.ScoreInt>AssetContainer.BestScore){
            GameNetworkManager.submitScore(GameManager._instance.ScoreInt);

            AssetContainer.BestScore = GameManager._instance.ScoreInt;
            PlayerPrefs.SetInt("BESTSCORE",GameManager._instance.ScoreInt);

            if(GameManager._instance.ScoreInt >= 50){
                AchievementManager.CheckAchievement(AchievementManager.ACHIEVEMENT_TYPE.OVER_50);
            }
            if(GameManager._instance.ScoreInt >= 100){
                AchievementManager.CheckAchievement(AchievementManager.ACHIEVEMENT_TYPE.OVER_100);
            }
            if(GameManager._instance.ScoreInt >= 200){
                AchievementManager.CheckAchievement(AchievementManager.ACHIEVEMENT_TYPE.OVER_200);
            }
        }

        // Set after the update above, so a new best shows at once.
        RestartPopUp_BestScoreTex.text = "BEST:" + AssetContainer.BestScore.ToString();

        RestartPopUp_BubbleTex.text = AssetContainer.Bubble.ToString();
        // The bubble count is saved whether or not the score improved.
        PlayerPrefs.SetInt("BUBBLE",AssetContainer.Bubble);
    }

    public void RestartPopUp_Button_Home(){
        Application.LoadLevel("Main");
    }

    /// <summary>
    /// CaptureScreenshot writes its own file, while the coroutine separately reads the frame buffer
    /// and shares that texture, not the file.
    /// </summary>
    public void RestartPopUP_Button_Share(){

        string address = "screenshot.png";
        Application.CaptureScreenshot(address);

        StartCoroutine(_CoSnapShot());
    }

    /// <summary>
    /// Waiting for end of frame puts the finished frame in the buffer before ReadPixels reads it.
    /// The texture is destroyed right after the share intent is started.
    /// </summary>
    public IEnumerator _CoSnapShot(){
         Texture2D tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true);
         yield return new WaitForEndOfFrame();
         tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
         tex.Apply();

        AndroidSocialGate.StartShareIntent("POPOPOPO", "POPOPOPO", tex, "");
        Destroy(tex);
    }

    /// <summary>
    /// Reloading Game rebuilds this scene, so Awake and Start run again and _instance is set to the
    /// new component.
    /// </summary>
    public void RestartPopUp_Restart(){
        Application.LoadLevel("Game");
    }

    public void PausePopUp_ClosePausePopUp(){
        // Game UnPause
        Time.timeScale = 1;
        PausePopUP.gameObject.SetActive(false);
    }

    /// <summary>
    /// Flips the saved preference rather than reading the audio volume. Any stored value other than
    /// ON or OFF leaves the volume, sprite and preference unchanged.
    /// </summary>
    public void PausePopUp_ToggleSfxOnOff () {
        string PrefsSfxState = PlayerPrefs.GetString ("SFXSOUND", "ON");

        switch (PrefsSfxState) {
            case "ON":
                SoundManager._instance._sfxAudioSource.volume = 0;

                _SfxButtonImage.sprite = _SfxOffSprite;
                PlayerPrefs.SetString ("SFXSOUND", "OFF");
                break;
            case "OFF":
                SoundManager._instance._sfxAudioSource.volume = 1;

                _SfxButtonImage.sprite = _SfxOnSprite;
                PlayerPrefs.SetString ("SFXSOUND", "ON");
                break;
        }
    }

    public void PausePopUp_Home(){
        // timeScale is global and survives scene loads, so it is set back to 1 before leaving a
        // paused game.
        Time.timeScale = 1;
        Application.LoadLevel("Main");
    }

    public void PausePopUp_OpenToturial(){
        TutorialPopUp.gameObject.SetActive(true);
    }

    public void PausePopUp_CloseTutorial(){
        TutorialPopUp.gameObject.SetActive(false);
    }



    /// <summary>
    /// The setup calls dereference GameManager._instance and SoundManager._instance, so both have
    /// to be set by the time Start runs.
    /// </summary>
    void Start(){
        FirstSet_Background_UI();
        FirstSet_Bubble_UI();
        FirstSet_SfxSound_UI();

        GameScene_Localizing();

        // A FIRST value below 2 marks a first run, and storing 2 makes the tutorial open only
        // once. The game is paused first, so play does not run behind the tutorial.
        if(PlayerPrefs.GetInt("FIRST",0) <=1){
            PlayerPrefs.SetInt("FIRST",2);
            AchievementManager.CheckAchievement(AchievementManager.ACHIEVEMENT_TYPE.FIRSTSTEP);
            Button_Pause();
            PausePopUp_OpenToturial();
        }
    }

    /// <summary>
    /// NowBackGround indexes BackGroundSprite and picks the tint for Whole; values outside 0 to 4
    /// leave the current tint.
    /// </summary>
    void FirstSet_Background_UI(){
        BackGround.sprite = AssetContainer._instance.BackGroundSprite[AssetContainer.NowBackGround];

        switch (AssetContainer.NowBackGround){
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
    }

    void FirstSet_Bubble_UI(){
        GameManager._instance.BubbleTex.text = AssetContainer.Bubble.ToString();
    }

    void FirstSet_SfxSound_UI(){
        InitSfxOnOff();
    }

    /// <summary>
    /// Uses the same ON/OFF mapping as the toggle but without flipping it, so the saved state is
    /// applied when the scene starts; other values change nothing.
    /// </summary>
    void InitSfxOnOff () {
        string PrefsSfxState = PlayerPrefs.GetString ("SFXSOUND", "ON");
        switch (PrefsSfxState) {
            case "ON":
                SoundManager._instance._sfxAudioSource.volume = 1;
                _SfxButtonImage.sprite = _SfxOnSprite;
                break;
            case "OFF":
                SoundManager._instance._sfxAudioSource.volume = 0;
                _SfxButtonImage.sprite = _SfxOffSprite;
                break;
        }
    }

    /// <summary>
    /// Rows 0 to 5 of the localization sheet fill the six tutorial labels, so TutorialTexes needs
    /// at least six entries.
    /// </summary>
    void GameScene_Localizing(){
        TutorialTexes[0].text = DataIOUtil.GetLanguage(0);
        TutorialTexes[1].text = DataIOUtil.GetLanguage(1);
        TutorialTexes[2].text = DataIOUtil.GetLanguage(2);
        TutorialTexes[3].text = DataIOUtil.GetLanguage(3);
        TutorialTexes[4].text = DataIOUtil.GetLanguage(4);
        TutorialTexes[5].text = DataIOUtil.GetLanguage(5);
    }

    /// <summary>
    /// TakikoLocation picks the array: 0 up, 1 left, 2 down, 3 right, and any other value does
    /// nothing. An unknown color name keeps the system's previous start color, but the system still
    /// plays.
    /// </summary>
    public void ActiveParticle(int TakikoLocation, string TakikoColor){
        if(TakikoLocation==0){
            switch (TakikoColor){
                case "PURPLE":
                    TakikoPopParticle_UP[AssetContainer.NowTakikoPopParticle].startColor = _Purple;
                    break;
                case "YELLOW":
                    TakikoPopParticle_UP[AssetContainer.NowTakikoPopParticle].startColor = _Yellow;
                    break;
                case "RED":
                    TakikoPopParticle_UP[AssetContainer.NowTakikoPopParticle].startColor = _Red;
                    break;
                case "BLUE":
                    TakikoPopParticle_UP[AssetContainer.NowTakikoPopParticle].startColor = _Blue;
                    break;
                case "GREY":
                    TakikoPopParticle_UP[AssetContainer.NowTakikoPopParticle].startColor = _Grey;
                    break;
                case "PINK":
                    TakikoPopParticle_UP[AssetContainer.NowTakikoPopParticle].startColor = _Pink;
                    break;
            }
            TakikoPopParticle_UP[AssetContainer.NowTakikoPopParticle].Play();
        } else if(TakikoLocation == 1){
            switch (TakikoColor){
                case "PURPLE":
                    TakikoPopParticle_LEFT[AssetContainer.NowTakikoPopParticle].startColor = _Purple;
                    break;
                case "YELLOW":
                    TakikoPopParticle_LEFT[AssetContainer.NowTakikoPopParticle].startColor = _Yellow;
                    break;
                case "RED":
                    TakikoPopParticle_LEFT[AssetContainer.NowTakikoPopParticle].startColor = _Red;
                    break;
                case "BLUE":
                    TakikoPopParticle_LEFT[AssetContainer.NowTakikoPopParticle].startColor = _Blue;
                    break;
                case "GREY":
                    TakikoPopParticle_LEFT[AssetContainer.NowTakikoPopParticle].startColor = _Grey;
                    break;
                case "PINK":
                    TakikoPopParticle_LEFT[AssetContainer.NowTakikoPopParticle].startColor = _Pink;
                    break;
            }
            TakikoPopParticle_LEFT[AssetContainer.NowTakikoPopParticle].Play();
        } else if(TakikoLocation == 2){
            switch (TakikoColor){
                case "PURPLE":
                    TakikoPopParticle_DOWN[AssetContainer.NowTakikoPopParticle].startColor = _Purple;
                    break;
                case "YELLOW":
                    TakikoPopParticle_DOWN[AssetContainer.NowTakikoPopParticle].startColor = _Yellow;
                    break;
                case "RED":
                    TakikoPopParticle_DOWN[AssetContainer.NowTakikoPopParticle].startColor = _Red;
                    break;
                case "BLUE":
                    TakikoPopParticle_DOWN[AssetContainer.NowTakikoPopParticle].startColor = _Blue;
                    break;
                case "GREY":
                    TakikoPopParticle_DOWN[AssetContainer.NowTakikoPopParticle].startColor = _Grey;
                    break;
                case "PINK":
                    TakikoPopParticle_DOWN[AssetContainer.NowTakikoPopParticle].startColor = _Pink;
                    break;
            }
            TakikoPopParticle_DOWN[AssetContainer.NowTakikoPopParticle].Play();
        } else if(TakikoLocation == 3){
            switch (TakikoColor){
                case "PURPLE":
                    TakikoPopParticle_RIGHT[AssetContainer.NowTakikoPopParticle].startColor = _Purple;
                    break;
                case "YELLOW":
                    TakikoPopParticle_RIGHT[AssetContainer.NowTakikoPopParticle].startColor = _Yellow;
                    break;
                case "RED":
                    TakikoPopParticle_RIGHT[AssetContainer.NowTakikoPopParticle].startColor = _Red;
                    break;
                case "BLUE":
                    TakikoPopParticle_RIGHT[AssetContainer.NowTakikoPopParticle].startColor = _Blue;
                    break;
                case "GREY":
                    TakikoPopParticle_RIGHT[AssetContainer.NowTakikoPopParticle].startColor = _Grey;
                    break;
                case "PINK":
                    TakikoPopParticle_RIGHT[AssetContainer.NowTakikoPopParticle].startColor = _Pink;
                    break;
            }
            TakikoPopParticle_RIGHT[AssetContainer.NowTakikoPopParticle].Play();
        }

    }

    /// <summary>
    /// Escape, which is also the Android back button, closes the pause pop-up and restores time if
    /// it is open, and pauses otherwise.
    /// </summary>
    void Update () {
        if (Input.GetKeyDown (KeyCode.Escape)){
            if(PausePopUP.gameObject.activeSelf){
                PausePopUp_ClosePausePopUp();
            } else {
                Button_Pause();
            }
        }
    }
}
