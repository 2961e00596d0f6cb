/*
 * Checks the game scene's swipe round: matching, wrong and missing swipes, the colour and side
 * rules, grey and pink characters, fever, combos, pause, the first-round tutorial, round end with
 * its saved counts, and sharing. Most tests enter the scene with Play.ToGame, some with an action
 * that seeds PlayerPrefs first. They then send text commands such as "swipe up", "wait 0.25" or
 * "tap UIManager.Button_Pause" through Play.Do and read the shared GameManager and UIManager
 * instances. A round is begun with "swipe up", and the helpers below turn the current
 * GameManager.Swipe into a command that matches it or one that does not. To reach a state without
 * playing up to it, some tests set ScoreInt, ComboInt or the timer's maxValue directly.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
    private static UIManager UI => UIManager._instance;

    /// <summary>
    /// Any code other than U, D or L comes out as right, including NOTHING and ALL, so this helper
    /// suits only the four coloured sides.
    /// </summary>
    private static string Direction(string swipe)
    {
        return swipe == "U" ? "up" : swipe == "D" ? "down" : swipe == "L" ? "left" : "right";
    }

    /// <summary>A swipe that does not match: down for up, else up.</summary>
    private static string Wrong(GameManager g)
    {
        return "swipe " + (g.Swipe == "U" ? "down" : "up");
    }

    /// <summary>
    /// TakikoLocation indexes the sides in the order up, left, down, right. The pop particles in
    /// the first test use the same order.
    /// </summary>
    private static Image Character(GameManager g)
    {
        return new[] { g.TakikoImage_Up, g.TakikoImage_Left, g.TakikoImage_Down, g.TakikoImage_Right }[g.TakikoLocation];
    }

    /// <summary>Draws characters until a grey one comes; above a score of 5 one in five is grey.</summary>
    private static void DrawGrey(GameManager g)
    {
        // The cap of 500 draws ends the loop even if no grey comes, so the assertion below fails
        // instead of the test hanging.
        for (int i = 0; i < 500 && g.TakikoColor != "GREY"; i++)
            g.SetSwipeString();
        Assert.Equal("GREY", g.TakikoColor);
    }

    [Fact]
    public void ARoundStartsScoresAMatchingSwipeAndFailsAWrongOne()
    {
        // The 10 bubbles seeded here must read 11 after one matching swipe.
        GameManager g = Play.ToGame(() => PlayerPrefs.SetInt("BUBBLE", 10));
        Play.Do("swipe up");
        Assert.False(g.StartTakikoImage.gameObject.activeSelf);
        Assert.True(Character(g).gameObject.activeSelf);
        // The timer drains while the game runs: after a quarter second its value is already below
        // 19, the limit that a first match leaves.
        Play.Do("wait 0.25");
        Assert.True(g.TimeSlider.value < 19);
        // Side and colour are read before the matching swipe, because that swipe replaces them
        // with the next character's. At score 0 the pool is only purple and yellow, so the
        // expected pop colour is 171,37,204 for purple and 255,255,153 otherwise.
        int location = g.TakikoLocation;
        Color32 colour = g.TakikoColor == "PURPLE" ? new Color32(171, 37, 204, 255) : new Color32(255, 255, 153, 255);
        Play.Do("swipe " + Direction(g.Swipe));
        // One match gives score 1, combo 1 and a timer limit of 19.
        Assert.Equal("1", g.ScoreTex.text);
        Assert.Equal("11", g.BubbleTex.text);
        Assert.Equal("1COMBO", g.ComboTex.text);
        Assert.True(g.ComboTex.gameObject.activeSelf);
        Assert.Equal(19, g.TimeSlider.maxValue);
        // The first particle at the saved side must now be playing, in the popped character's
        // colour.
        ParticleSystem pop = new[] { UI.TakikoPopParticle_UP, UI.TakikoPopParticle_LEFT, UI.TakikoPopParticle_DOWN, UI.TakikoPopParticle_RIGHT }[location][0];
        Assert.True(pop.isPlaying);
        Assert.Equal(colour, (Color32)pop.startColor);
        // After 0.1 s the next character is showing, so the wrong swipe below lands on it and must
        // pause the game with the restart popup open.
        Play.Do("wait 0.1");
        Assert.True(Character(g).gameObject.activeSelf);
        Play.Do(Wrong(g));
        Assert.True(g.Pause);
        Assert.True(UI.RestartPopUP.gameObject.activeSelf);
    }

    [Fact]
    public void LettingTheTimerRunOutFails()
    {
        GameManager g = Play.ToGame();
        Play.Do("swipe up");
        // With no swipe after the start, the restart popup must appear, and the value Until
        // returns must fall between 1.8 and 2.5.
        float waited = Play.Until(() => UI.RestartPopUP.gameObject.activeSelf, 3f);
        Assert.InRange(waited, 1.8f, 2.5f);
    }

    [Fact]
    public void EachColourAndSideAsksForItsSwipe()
    {
        GameManager g = Play.ToGame();
        // Each group of five is a colour followed by the swipe it asks for at sides 0 to 3 (up,
        // left, down, right). Purple asks for its own side and yellow for the opposite one. Red
        // asks for the next side in that order (up gives L, right wraps to U) and blue for the
        // previous side. Grey asks for NOTHING and pink for ALL.
        string[] expected = {
            "PURPLE", "U", "L", "D", "R",
            "YELLOW", "D", "R", "U", "L",
            "RED", "L", "D", "R", "U",
            "BLUE", "R", "U", "L", "D",
            "GREY", "NOTHING", "NOTHING", "NOTHING", "NOTHING",
            "PINK", "ALL", "ALL", "ALL", "ALL" };
        for (int i = 0; i < expected.Length; i += 5)
        {
            for (int location = 0; location < 4; location++)
            {
                g.TakikoColor = expected[i];
                g.TakikoLocation = location;
                g.CaculateSwipe();
                // The colour is prefixed to both sides so that a failure names the colour being
                // checked. The index i + 1 + location picks the column: for example, i = 10 (RED)
                // with location 2 gives expected[13], R.
                Assert.Equal(expected[i] + expected[i + 1 + location], expected[i] + g.Swipe);
            }
        }
    }

    [Fact]
    public void TheColourPoolGrowsWithTheScore()
    {
        GameManager g = Play.ToGame();
        // At score 0, a hundred draws must all be purple or yellow.
        for (int i = 0; i < 100; i++)
        {
            g.SetSwipeString();
            Assert.Contains(g.TakikoColor, new[] { "PURPLE", "YELLOW" });
        }
        // From score 6, grey must turn up within DrawGrey's 500 draws, after which the timer limit
        // must read 50.
        g.ScoreInt = 6;
        DrawGrey(g);
        Assert.Equal(50, g.TimeSlider.maxValue);
    }

    [Fact]
    public void GreyIsPassedByWaitingAndFailedBySwiping()
    {
        GameManager g = Play.ToGame();
        Play.Do("swipe up");
        g.ScoreInt = 6;
        DrawGrey(g);
        // A grey is passed by waiting: score 6 must become 7 between 1.15 and 1.5 s later, with
        // the timer reset full at 20.
        float waited = Play.Until(() => g.ScoreInt == 7, 2f);
        Assert.InRange(waited, 1.15f, 1.5f);
        Assert.Equal(20, g.TimeSlider.maxValue);
        Assert.Equal(20, g.TimeSlider.value);

        Play.Do("wait 0.1");
        // The second grey is swiped instead, which must end the round.
        DrawGrey(g);
        Play.Do("swipe left");
        Assert.True(UI.RestartPopUP.gameObject.activeSelf);
    }

    [Fact]
    public void AGreyPassedAsTheTwentiethComboStartsFeverAndKeepsTheEarnedTimer()
    {
        GameManager g = Play.ToGame();
        Play.Do("swipe up");
        // The limit of 8 set before fever must come back when fever ends, while fever itself shows
        // 50.
        g.TimeSlider.maxValue = 8;
        g.ScoreInt = 6;
        // Combo 19 plus the grey that is waited out makes the twentieth combo.
        g.ComboInt = 19;
        DrawGrey(g);
        Play.Until(() => g.FeverTime, 2f);
        Assert.Equal(50, g.TimeSlider.maxValue);
        Play.Until(() => !g.FeverTime, 6f);
        Assert.Equal(8, g.TimeSlider.maxValue);
    }

    [Fact]
    public void TheTwentiethComboStartsFeverAndItsTimeOutEndsFeverOnly()
    {
        GameManager g = Play.ToGame();
        Play.Do("swipe up");
        // At combo 19, one more match is the twentieth and starts fever, with the text FEVERTIME!,
        // a magenta timer background and a limit of 50.
        g.ComboInt = 19;
        Play.Do("swipe " + Direction(g.Swipe));
        Assert.True(g.FeverTime);
        Assert.Equal("FEVERTIME!", g.ComboTex.text);
        Assert.Equal(new Color32(255, 0, 255, 255), (Color32)g.TimeSliderBackground.color);
        Assert.Equal(50, g.TimeSlider.maxValue);
        Play.Do("wait 0.1");
        // During fever the next character is pink, which takes any swipe. Left and then down both
        // score, taking the score from 1 to 3 while the combo holds at 20.
        Assert.Equal("PINK", g.TakikoColor);
        Play.Do("swipe left", "wait 0.1", "swipe down");
        Assert.Equal(3, g.ScoreInt);
        Assert.Equal(20, g.ComboInt);
        // Fever must end 4.5 to 5.5 s later. The limit must then return to 19, the value left by
        // the first match, just as 8 came back in the test above, and the round must not end.
        float waited = Play.Until(() => !g.FeverTime, 6f);
        Assert.InRange(waited, 4.5f, 5.5f);
        Assert.Equal(19, g.TimeSlider.maxValue);
        Assert.False(UI.RestartPopUP.gameObject.activeSelf);
    }

    [Fact]
    public void ComboNeedsHalfTheTimeLeftAndTheTimerStopsShrinkingAtSix()
    {
        GameManager g = Play.ToGame();
        Play.Do("swipe up");
        // From a limit of 7, one match lowers it to 6. The second match below leaves it at 6.
        g.TimeSlider.maxValue = 7;
        Play.Do("swipe " + Direction(g.Swipe), "wait 0.1");
        Assert.Equal(6, g.TimeSlider.maxValue);
        Assert.Equal(1, g.ComboInt);
        // Waiting until the value is 3 or below, half of 6, hides the combo text. The next match
        // must then reset the combo to 0 instead of raising it.
        Play.Until(() => g.TimeSlider.value <= 3, 1f);
        Assert.False(g.ComboTex.gameObject.activeSelf);
        Play.Do("swipe " + Direction(g.Swipe));
        Assert.Equal(0, g.ComboInt);
        Assert.Equal(6, g.TimeSlider.maxValue);
    }

    [Fact]
    public void PauseStopsTheRoundUntilItIsClosed()
    {
        GameManager g = Play.ToGame();
        // Pausing right after the start freezes the timer: a second later its value must be
        // unchanged.
        Play.Do("swipe up", "tap UIManager.Button_Pause");
        float value = g.TimeSlider.value;
        Play.Do("wait 1");
        Assert.Equal(value, g.TimeSlider.value);
        Assert.True(UI.PausePopUP.gameObject.activeSelf);
        Play.Do("tap UIManager.PausePopUp_OpenToturial");
        Assert.True(UI.TutorialPopUp.gameObject.activeSelf);
        // Closing the tutorial and then pressing escape must close both popups and let the timer
        // drain again.
        Play.Do("tap UIManager.PausePopUp_CloseTutorial", "key escape");
        Assert.False(UI.TutorialPopUp.gameObject.activeSelf);
        Assert.False(UI.PausePopUP.gameObject.activeSelf);
        Play.Do("wait 0.5");
        Assert.True(g.TimeSlider.value < value);
        // A second escape pauses with timeScale 0. Going home must restore timeScale 1.
        Play.Do("key escape");
        Assert.Equal(0f, Time.timeScale);
        Play.Do("tap UIManager.PausePopUp_Home");
        Assert.Equal("Main", Play.Scene);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void TheFirstRoundEverOpensTheTutorialOnce()
    {
        // Nothing is seeded, so this is the first round. After 3 s, FIRST must be 2, the tutorial
        // and pause popups must be open with time stopped, and the achievements screen must list
        // FIRSTSTEP.
        Play.Launch();
        Play.Do("swipe up", "wait 3");
        Assert.True(UI.TutorialPopUp.gameObject.activeSelf);
        Assert.True(UI.PausePopUP.gameObject.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(2, PlayerPrefs.GetInt("FIRST", 0));
        Assert.Contains("FIRSTSTEP", Play.Printed(GameNetworkManager.showAchievements));
        // A second round, entered again from home, must neither reopen the tutorial nor stop time.
        Play.Do("tap UIManager.PausePopUp_Home", "swipe up", "wait 3");
        Assert.Equal("Game", Play.Scene);
        Assert.False(UI.TutorialPopUp.gameObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void RoundEndCountsThePlayAndKeepsANewBest()
    {
        GameManager g = Play.ToGame(() => {
            PlayerPrefs.SetInt("BESTSCORE", 40);
            PlayerPrefs.SetInt("HOWMANYPLAY", 3);
            PlayerPrefs.SetInt("BUBBLE", 9);
        });
        Play.Do("swipe up");
        Play.Do("swipe " + Direction(g.Swipe), "wait 0.1");
        // The score is forced to 120 just before the wrong swipe, so the round ends at 120. Best
        // must rise from 40 to 120, plays from 3 to 4, and bubbles from 9 to 10 for the single
        // match. The star bar must read 0.6, and OVER_50 and OVER_100 must be unlocked but not
        // OVER_200.
        g.ScoreInt = 120;
        Play.Do(Wrong(g));
        Assert.Equal("SCORE:120", UI.RestartPopUp_ScoreTex.text);
        Assert.Equal("BEST:120", UI.RestartPopUp_BestScoreTex.text);
        Assert.Equal("10", UI.RestartPopUp_BubbleTex.text);
        Assert.Equal(0.6f, UI.RestartPopUP_StarReward.fillAmount, 3);
        Assert.Equal(4, PlayerPrefs.GetInt("HOWMANYPLAY", 0));
        Assert.Equal(120, PlayerPrefs.GetInt("BESTSCORE", 0));
        Assert.Equal(10, PlayerPrefs.GetInt("BUBBLE", 0));
        Assert.Contains("POPOScore 120", Play.Printed(GameNetworkManager.showLeaderBoard_POPOScore));
        string achievements = Play.Printed(GameNetworkManager.showAchievements);
        Assert.Contains("OVER_50, OVER_100", achievements);
        Assert.DoesNotContain("OVER_200", achievements);

        // Restart creates a new GameManager, so g has to be fetched again. A second round ending
        // at 120 must keep best at 120 and count play 5.
        Play.Do("tap UIManager.RestartPopUp_Restart");
        Assert.NotSame(g, GameManager._instance);
        g = GameManager._instance;
        Assert.True(g.StartTakikoImage.gameObject.activeSelf);
        Play.Do("swipe up");
        g.ScoreInt = 120;
        Play.Do(Wrong(g));
        Assert.Equal("BEST:120", UI.RestartPopUp_BestScoreTex.text);
        Assert.Equal(5, PlayerPrefs.GetInt("HOWMANYPLAY", 0));
        Play.Do("tap UIManager.RestartPopUp_Button_Home");
        Assert.Equal("Main", Play.Scene);
    }

    [Fact]
    public void ShareTakesAScreenshotAndHandsTheImageToTheShareSheet()
    {
        GameManager g = Play.ToGame();
        Play.Do("swipe up", Wrong(g));
        // One tap must print both the screenshot name and the share text with an image of Screen's
        // fixed 1080x1920.
        string printed = Play.Printed("tap UIManager.RestartPopUP_Button_Share");
        Assert.Contains("Screenshot: screenshot.png", printed);
        Assert.Contains("Share: POPOPOPO | POPOPOPO | image 1080x1920", printed);
    }
}
