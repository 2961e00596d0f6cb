/*
 * Tests the shop scene by launching with saved preferences, usually including a bubble balance,
 * swiping down into the shop, tapping its buttons by command and checking both the widgets and the
 * saved preferences. Tests run one at a time on the same engine. Each launch clears the save
 * folder first, so a test sees only what its own setup saves.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class ShopTests
{
    /// <summary>
    /// Read anew on each use, so it is null once the shop scene has been left.
    /// </summary>
    private static ShopManager Shop => ShopManager._instance;

    /// <summary>
    /// Setup runs inside Launch, so its preferences are saved before the launch that reaches Main;
    /// swiping down there and waiting 3 seconds reaches the shop.
    /// </summary>
    private static void ToShop(Action setup = null)
    {
        Play.Launch(setup);
        Play.Do("swipe down", "wait 3");
    }

    [Fact]
    public void ShopShowsOwnedItemsBuysWithBubblesAndSelects()
    {
        // Item 0 counts as owned with no key saved; item 2 is owned through TAKIKO2 and item 1 is
        // not owned.
        ToShop(() => {
            PlayerPrefs.SetInt("BUBBLE", 450);
            PlayerPrefs.SetInt("TAKIKO2", 1);
        });
        // Colors are compared as Color32, whose channels are bytes, so the comparison is exact.
        Color32 white = new Color32(255, 255, 255, 255);
        Assert.Equal("450", Shop.BubbleTex.text);
        Assert.Equal(white, (Color32)Shop.TakikoImages[0].color);
        Assert.True(Shop.Takiko_CheckImages[0].gameObject.activeSelf);
        Assert.NotEqual(white, (Color32)Shop.TakikoImages[1].color);
        Assert.True(Shop.TakikoBubbleImages[1].gameObject.activeSelf);
        Assert.Equal("200", Shop.TakikoBuyTexes[1].text);
        Assert.False(Shop.TakikoBubbleImages[2].gameObject.activeSelf);
        Assert.True(Shop.Takiko_NonCheckImages[2].gameObject.activeSelf);

        // Tapping an owned item only selects it: the check moves from 0 to 2, and no bubbles are
        // spent.
        Play.Do("tap ShopManager.Button_Takiko 2");
        Assert.True(Shop.Takiko_CheckImages[2].gameObject.activeSelf);
        Assert.False(Shop.Takiko_CheckImages[0].gameObject.activeSelf);
        Assert.True(Shop.Takiko_NonCheckImages[0].gameObject.activeSelf);
        Assert.Equal(2, PlayerPrefs.GetInt("NOWTAKIKO", 0));

        // Tapping an unowned item buys and selects it: 450 - 200 leaves 250, saved and shown.
        Play.Do("tap ShopManager.Button_Takiko 1");
        Assert.Equal("250", Shop.BubbleTex.text);
        Assert.Equal(250, PlayerPrefs.GetInt("BUBBLE", 0));
        Assert.Equal(1, PlayerPrefs.GetInt("TAKIKO1", 0));
        Assert.Equal(white, (Color32)Shop.TakikoImages[1].color);
        Assert.False(Shop.TakikoBuyTexes[1].gameObject.activeSelf);
        Assert.True(Shop.Takiko_CheckImages[1].gameObject.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("NOWTAKIKO", 0));
        // The first purchase is enough for FIRSTPOPO, but owning 0, 1 and 2 is not enough for
        // COLLECTOR.
        string achievements = Play.Printed(GameNetworkManager.showAchievements);
        Assert.Contains("FIRSTPOPO", achievements);
        Assert.DoesNotContain("COLLECTOR", achievements);

        // Item 3 costs 200, leaving 50 (250 - 200). Item 4 is then too dear, so the popup opens
        // and TAKIKO4 stays unsaved.
        Play.Do("tap ShopManager.Button_Takiko 3", "tap ShopManager.Button_Takiko 4");
        Assert.Equal(50, AssetContainer.Bubble);
        Assert.True(Shop.DontEnoughMoneyPopUp.gameObject.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("TAKIKO4", 0));
        Play.Do("tap ShopManager.ClosePopUP", "tap ShopManager.OpenBuyBubblePopUp");
        Assert.False(Shop.DontEnoughMoneyPopUp.gameObject.activeSelf);
        Assert.True(Shop.BuyBubblePopUp.gameObject.activeSelf);
        Play.Do("tap ShopManager.ClosePopUP");
        Assert.False(Shop.BuyBubblePopUp.gameObject.activeSelf);

        // Only one group is visible at a time; each switch hides the group that was shown before.
        Play.Do("tap ShopManager.ChagneGroup_TakikoPop");
        Assert.True(Shop.TakikoPopGroup.gameObject.activeSelf);
        Assert.False(Shop.TakikoGroup.gameObject.activeSelf);
        Play.Do("tap ShopManager.ChangeGroup_Background");
        Assert.True(Shop.BackgroundGroup.gameObject.activeSelf);
        Assert.False(Shop.TakikoPopGroup.gameObject.activeSelf);
        Play.Do("tap ShopManager.ChangeGroup_Takiko");
        Assert.True(Shop.TakikoGroup.gameObject.activeSelf);
        Assert.False(Shop.BackgroundGroup.gameObject.activeSelf);

        // Escape and GotoMainScene both lead back to Main.
        Play.Do("key escape");
        Assert.Equal("Main", Play.Scene);
        Assert.Null((object)Shop);
        Play.Do("swipe down", "wait 3", "tap ShopManager.GotoMainScene");
        Assert.Equal("Main", Play.Scene);
    }

    [Fact]
    public void TheExactPriceBuysInEveryGroupAndTheChoiceOutlivesARestart()
    {
        // 600 bubbles pay exactly for three 200-bubble items, one in each group: 600, then 400,
        // then 200, then 0.
        ToShop(() => PlayerPrefs.SetInt("BUBBLE", 600));
        Play.Do("tap ShopManager.Button_Takiko 1", "tap ShopManager.ChagneGroup_TakikoPop", "tap ShopManager.Button_TakikoPop 2");
        Assert.Equal(200, AssetContainer.Bubble);
        Assert.Equal(1, PlayerPrefs.GetInt("TAKIKOPOPPARTICLE2", 0));
        Assert.Equal(2, PlayerPrefs.GetInt("NOWTAKIKOPOPPARTICLE", 0));
        // Spending down to exactly 0 still counts as affordable.
        Play.Do("tap ShopManager.ChangeGroup_Background", "tap ShopManager.Button_Background 4");
        Assert.Equal(0, PlayerPrefs.GetInt("BUBBLE", -1));
        Assert.Equal(1, PlayerPrefs.GetInt("BACKGROUND4", 0));
        Assert.True(Shop.Background_CheckImages[4].gameObject.activeSelf);
        Play.Do("tap ShopManager.Button_Background 3");
        Assert.True(Shop.DontEnoughMoneyPopUp.gameObject.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("BACKGROUND3", 0));

        // Launching again without Play.Launch keeps the save folder, so the bought background 4 is
        // still shown on Main after the restart.
        Engine.Launch("Title");
        Play.Do("wait 1.2");
        Assert.Equal(AssetContainer._instance.BackGroundSprite[4], MainManager._instance.Background.sprite);
        Assert.Equal(AssetContainer._Whole_Blue, (Color32)MainManager._instance.Whole.color);
    }

    [Fact]
    public void OwningEveryCharacterUnlocksCollector()
    {
        // Items 1 to 5 are owned and 200 bubbles are given, so buying item 6 leaves no character
        // unowned.
        ToShop(() => {
            PlayerPrefs.SetInt("BUBBLE", 200);
            for (int i = 1; i < 6; i++)
                PlayerPrefs.SetInt("TAKIKO" + i, 1);
        });
        Play.Do("tap ShopManager.Button_Takiko 6");
        Assert.Contains("COLLECTOR", Play.Printed(GameNetworkManager.showAchievements));
    }

    [Fact]
    public void TheItemUnderTheSampledPointGrows()
    {
        ToShop();
        // After 0.3 seconds the item at the sampled point is scaled to 1.2 and its neighbours stay
        // at 1.
        Play.Do("wait 0.3");
        Assert.Equal(1.2f, Shop.TakikoImages[0].rectTransform.localScale.x);
        Assert.Equal(1f, Shop.TakikoImages[1].rectTransform.localScale.x);
        // Moving item 0 away and item 3 to the origin moves the growth to item 3, so the scale
        // follows position, not index.
        Shop.TakikoImages[0].transform.position = new Vector3(100f, 100f, 0f);
        Shop.TakikoImages[3].transform.position = new Vector3(0f, 0f, 0f);
        Play.Do("wait 0.3");
        Assert.Equal(1.2f, Shop.TakikoImages[3].rectTransform.localScale.x);
        Assert.Equal(1f, Shop.TakikoImages[0].rectTransform.localScale.x);
        // In a newly shown group, its first item grows.
        Play.Do("tap ShopManager.ChangeGroup_Background", "wait 0.3");
        Assert.Equal(1.2f, Shop.BackGroundImages[0].rectTransform.localScale.x);
        Assert.Equal(1f, Shop.BackGroundImages[1].rectTransform.localScale.x);
    }

    [Fact]
    public void BoughtBubblesAreAddedSavedAndShown()
    {
        // Bought bubbles are added to the balance: 30 + 500 = 530, both saved and shown.
        ToShop(() => PlayerPrefs.SetInt("BUBBLE", 30));
        Play.Do("tap AssetContainer.BuyBubble 500");
        Assert.Equal(530, PlayerPrefs.GetInt("BUBBLE", 0));
        Assert.Equal("530", Shop.BubbleTex.text);
    }

    [Fact]
    public void ASpriteByKeyIsLoadedOnceAndCachedMissingOrNot()
    {
        Play.Launch();
        // Sprites are loaded from this Resources folder under the test binaries. An empty file is
        // enough for the key to resolve.
        string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
        File.WriteAllBytes(Path.Combine(folder, "card_here.png"), new byte[0]);
        Sprite sprite = AssetContainer._instance.GetcardTexture("card_here");
        Assert.Equal("card_here", sprite.name);
        // The file is gone, yet the same sprite comes back, so the first load was cached.
        File.Delete(Path.Combine(folder, "card_here.png"));
        Assert.Same(sprite, AssetContainer._instance.GetcardTexture("card_here"));

        // A miss is cached too: creating the file afterwards still yields null. Both files are
        // deleted so that later tests find the folder unchanged.
        Assert.Null((object)AssetContainer._instance.GetcardTexture("card_later"));
        File.WriteAllBytes(Path.Combine(folder, "card_later.png"), new byte[0]);
        Assert.Null((object)AssetContainer._instance.GetcardTexture("card_later"));
        File.Delete(Path.Combine(folder, "card_later.png"));
    }
}
