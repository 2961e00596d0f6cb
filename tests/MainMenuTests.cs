/*
 * Checks the main menu scene across several areas. These include what the menu shows from saved
 * preferences, the swipes that open its entries, popups and escape, analytics, and the language
 * and sound settings. They also include the loading scene, the ad and purchase buttons, the games
 * service screens, the links, exit, and the camera fit. Each test starts with Play.Launch, some
 * with an action that seeds PlayerPrefs, and then drives the menu with Play.Do commands or with
 * raw pointer events through Engine. Results are read from MainManager and other manager
 * instances, from PlayerPrefs, and from the text Play.Printed returns for a command.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class MainMenuTests
{
    private static MainManager Main => MainManager._instance;

    [Fact]
    public void MainMenuShowsTheSavedLanguageBackgroundSoundAndPurchase()
    {
        Play.Launch(() => {
            // The saved language must be used even though it is French, which systemLanguage never
            // reports.
            PlayerPrefs.SetString("NOWLANGUAGE", "FRENCH");
            PlayerPrefs.SetInt("NOWBACKGROUND", 2);
            PlayerPrefs.SetString("SFXSOUND", "OFF");
            PlayerPrefs.SetInt("NOADS", 1);
        });
        Assert.Equal("Main", Play.Scene);
        Assert.Equal("Violet : glissez vers son côté", Main.TutorialTex[0].text);
        Assert.Equal("Oui", Main.ExitTex[1].text);
        Assert.Equal(AssetContainer._instance.BackGroundSprite[2], Main.Background.sprite);
        // Background 2 must bring both its sprite and the green colour for Whole.
        Assert.Equal(AssetContainer._Whole_Green, (Color32)Main.Whole.color);
        Assert.Equal(Main._SfxOffSprite, Main._SfxButtonImage.sprite);
        Assert.Equal(0f, SoundManager._instance._sfxAudioSource.volume);
        Assert.False(Main.NoAdsImage.gameObject.activeSelf);
        // With NOADS already 1, both the no-ads button and the banner must be hidden.
        Assert.False(Advertisement.isBannerShown);
    }

    [Fact]
    public void EachSwipeOpensItsMenuEntry()
    {
        Play.Launch();
        Play.Do("swipe left");
        Assert.True(Main.TutorialPopUp.gameObject.activeSelf);
        Play.Do("swipe right");
        Assert.True(Main.SettingPopUp.gameObject.activeSelf);
        Assert.False(Main.TutorialPopUp.gameObject.activeSelf);
        Play.Do("swipe up");
        Assert.Equal("Loading", Play.Scene);
        Play.Do("wait 3");
        Assert.Equal("Game", Play.Scene);

        Play.Launch();
        Play.Do("swipe down");
        Assert.Equal("Loading", Play.Scene);
        Play.Do("wait 3");
        Assert.Equal("Shop", Play.Scene);
    }

    [Fact]
    public void ASlowOrDiagonalDragIsNoSwipe()
    {
        Play.Launch();
        // Both drags start at the centre of the 1080x1920 screen. The first moves 300 px across
        // but takes 0.2 s. The second covers 200 px on each axis within one frame. Neither may
        // count as a swipe.
        Engine.PointerDown(new Vector2(540f, 960f));
        Engine.Run(0.2f);
        Engine.PointerUp(new Vector2(840f, 960f));
        Engine.Frame(Engine.FrameTime);
        Engine.PointerDown(new Vector2(540f, 960f));
        Engine.Frame(Engine.FrameTime);
        Engine.PointerUp(new Vector2(740f, 1160f));
        Engine.Frame(Engine.FrameTime);
        Assert.False(Main.SettingPopUp.gameObject.activeSelf);
        Assert.Equal("Main", Play.Scene);
    }

    [Fact]
    public void OnePopupAtATimeEscapeAndAnalytics()
    {
        Play.Launch(() => {
            // The 124 s saved here must become 125 once analytics opens, shown as 2M5S (2 × 60 +
            // 5).
            PlayerPrefs.SetInt("PLAYTIME", 124);
            PlayerPrefs.SetInt("HOWMANYPLAY", 7);
            PlayerPrefs.SetInt("BESTSCORE", 42);
        });
        // Escape with no popup open must open the exit popup, and a second escape must close it.
        Play.Do("key escape");
        Assert.True(Main.ExitPopUp.gameObject.activeSelf);
        Play.Do("key escape");
        Assert.False(Main.ExitPopUp.gameObject.activeSelf);
        Play.Do("tap MainManager.SettingButton_Analytics");
        Assert.Equal("2M5S", Main.PlayTimeTex.text);
        Assert.Equal("7", Main.HowManyPlayTex.text);
        Assert.Equal("42", Main.BestScoreTex.text);
        Assert.Equal(125, PlayerPrefs.GetInt("PLAYTIME", 0));
        // Opening language must close analytics, since only one popup shows at a time. The first
        // escape below then closes language, and the second opens exit.
        Play.Do("tap MainManager.SettingButton_Language");
        Assert.False(Main.AnalyticsPopUp.gameObject.activeSelf);
        Assert.True(Main.LanguagePopUP.gameObject.activeSelf);
        Play.Do("key escape", "key escape");
        Assert.False(Main.LanguagePopUP.gameObject.activeSelf);
        Assert.True(Main.ExitPopUp.gameObject.activeSelf);
    }

    [Fact]
    public void ChosenLanguageChangesTheTextsAndIsSaved()
    {
        Play.Launch();
        // SetLanguage gets its argument from the word after the button name in the command.
        Play.Do("tap MainManager.SettingButton_Language", "tap MainManager.SetLanguage KOREAN");
        Assert.Equal("회색: 스와이프하지 마세요", Main.TutorialTex[4].text);
        Assert.Equal("최고 점수", Main.AnalyticsTex[2].text);
        Assert.Equal("KOREAN", PlayerPrefs.GetString("NOWLANGUAGE", ""));
        Assert.False(Main.LanguagePopUP.gameObject.activeSelf);
    }

    [Fact]
    public void SoundToggleIsSavedAndAppliedOnEachSceneStart()
    {
        Play.Launch();
        AudioSource sfx = SoundManager._instance._sfxAudioSource;
        // Sound off is applied to the shared sfx source and saved. The game scene must then start
        // with the off sprite, and its pause toggle must turn sound back on and save ON.
        Play.Do("tap MainManager.SettingButton_ToggleSoundOnOff");
        Assert.Equal(0f, sfx.volume);
        Assert.Equal(Main._SfxOffSprite, Main._SfxButtonImage.sprite);
        Assert.Equal("OFF", PlayerPrefs.GetString("SFXSOUND", ""));
        Play.Do("swipe up", "wait 3");
        Assert.Equal(UIManager._instance._SfxOffSprite, UIManager._instance._SfxButtonImage.sprite);
        Play.Do("tap UIManager.PausePopUp_ToggleSfxOnOff");
        Assert.Equal(1f, sfx.volume);
        Assert.Equal(UIManager._instance._SfxOnSprite, UIManager._instance._SfxButtonImage.sprite);
        Assert.Equal("ON", PlayerPrefs.GetString("SFXSOUND", ""));
    }

    [Fact]
    public void LoadingPlaysFourStaggeredAnimationsThenTheSavedScene()
    {
        Play.Launch();
        // The four loading animators must start one after another. After 0.1 s only the first
        // plays, by 0.6 s the second plays but not the third, and by 1.6 s the fourth plays. The
        // scene must change to Shop between 1.6 and 2.8 s.
        Play.Do("tap MainManager.BUTTON_Shop", "wait 0.1");
        Animator[] animators = Play.Find<LoadingManager>()._LoadingAnimator;
        Assert.Equal("LoadingTakiko", animators[0].state);
        Assert.Null(animators[1].state);
        Play.Do("wait 0.5");
        Assert.Equal("LoadingTakiko", animators[1].state);
        Assert.Null(animators[2].state);
        Play.Do("wait 1");
        Assert.Equal("LoadingTakiko", animators[3].state);
        Assert.Equal("Loading", Play.Scene);
        Play.Do("wait 1.2");
        Assert.Equal("Shop", Play.Scene);
    }

    [Fact]
    public void AdButtonShowsAtSixMinutesAndAWatchedAdGivesBubbles()
    {
        Play.Launch(() => {
            // With 359 s saved, the ad button must stay hidden until one more second reaches 360.
            PlayerPrefs.SetInt("PLAYTIME", 359);
            PlayerPrefs.SetInt("BUBBLE", 5);
        });
        Assert.False(Main.UnityAds.gameObject.activeSelf);
        Play.Do("wait 1");
        Assert.True(Main.UnityAds.gameObject.activeSelf);
        // A watched ad must add 100 bubbles, turning 5 into 105 both in AssetContainer.Bubble and
        // in PlayerPrefs.
        Play.Do("tap MainManager.EtcButton_UnityAds");
        Assert.Equal(105, AssetContainer.Bubble);
        Assert.Equal(105, PlayerPrefs.GetInt("BUBBLE", 0));
        Assert.False(Main.UnityAds.gameObject.activeSelf);
        Assert.True(Main.UnityAdsFinishParticle.isPlaying);
    }

    [Fact]
    public void AdsAreRemovedOnlyWhenThePurchaseIsPaid()
    {
        Play.Launch();
        // Without payment the tap must change nothing, leaving NOADS at 0 and both the button and
        // the banner shown.
        Assert.True(Advertisement.isBannerShown);
        Play.Do("tap MainManager.EtcButton_NoAds");
        Assert.Equal(0, PlayerPrefs.GetInt("NOADS", 0));
        Assert.True(Main.NoAdsImage.gameObject.activeSelf);
        Assert.True(Advertisement.isBannerShown);

        // Once paid, the same tap must save NOADS 1 and hide both. They must stay hidden after a
        // trip to Shop and back with escape.
        Billing.SetPaidForTest(true);
        Play.Do("tap MainManager.EtcButton_NoAds");
        Assert.Equal(1, PlayerPrefs.GetInt("NOADS", 0));
        Assert.False(Main.NoAdsImage.gameObject.activeSelf);
        Assert.False(Advertisement.isBannerShown);
        Play.Do("swipe down", "wait 3", "key escape", "wait 0.1");
        Assert.Equal("Main", Play.Scene);
        Assert.False(Advertisement.isBannerShown);
        Assert.False(Main.NoAdsImage.gameObject.activeSelf);
    }

    [Fact]
    public void GamesServiceButtonsToggleAndOpenItsScreens()
    {
        Play.Launch();
        // The first tap must show the leaderboard and achievement buttons, and the second must
        // hide them again.
        Play.Do("tap MainManager.GoogleOnOff");
        Assert.True(Main.LeaderBoard_Image.gameObject.activeSelf);
        Assert.True(Main.Achievement_Image.gameObject.activeSelf);
        Play.Do("tap MainManager.GoogleOnOff");
        Assert.False(Main.Achievement_Image.gameObject.activeSelf);
        // What is stored here must be printed by the leaderboard and achievement screens opened
        // below.
        GameNetworkManager.submitScore(12);
        AchievementManager.CheckAchievement(AchievementManager.ACHIEVEMENT_TYPE.OVER_50);
        Assert.Contains("Leaderboards: POPOScore 12", Play.Printed("tap MainManager.LeaderBoard"));
        Assert.Contains("Achievements: OVER_50", Play.Printed("tap MainManager.Achivement"));
    }

    [Fact]
    public void LinksOpenShareAndExitQuits()
    {
        Play.Launch();
        Assert.Contains("Open URL: https://play.google.com/store/apps/details?id=com.example.swipegame", Play.Printed("tap MainManager.SettingButton_Rate"));
        // The social link depends on the UI culture, so the culture is switched to Korean and then
        // to English. It is restored afterwards so later tests run under the original culture.
        CultureInfo culture = CultureInfo.CurrentUICulture;
        CultureInfo.CurrentUICulture = new CultureInfo("ko-KR");
        Assert.Contains("studio-kr/", Play.Printed("tap MainManager.SettingButton_FaceBook"));
        CultureInfo.CurrentUICulture = new CultureInfo("en-US");
        Assert.Contains("Open URL: https://social.example/studio/", Play.Printed("tap MainManager.SettingButton_FaceBook"));
        CultureInfo.CurrentUICulture = culture;
        Assert.Contains("Share: POPOPOPO! | https://play.google.com/store/apps/details?id=com.example.swipegame", Play.Printed("tap MainManager.SettingButton_Share"));
        // The exit button must reach Application.Quit, which sets Engine.HasQuit.
        Play.Do("tap MainManager.EtcButton_ExitGame");
        Assert.True(Engine.HasQuit);
    }

    [Fact]
    public void CameraFitsTheScreenWidth()
    {
        Play.Launch();
        // The expected size is 28.093786 × 1920 / 1080, the screen's height over its width, about
        // 49.94, compared to 3 decimal places.
        Assert.Equal(28.093786f / 1080f * 1920f, Camera.main.orthographicSize, 3);
    }
}
