// The five scenes as the editor would have saved them: every script on its GameObject, each
// public field filled with an object of its own, named after it, under the script's object.
// Sprites, clips and the material are blank placeholders named after their field.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Scenes
{
    /// <summary>
    /// Array lengths by field name; these names are checked before the naming rules in Size, and a
    /// 0 here gives an empty array.
    /// </summary>
    private static readonly Dictionary<string, int> sizes = new Dictionary<string, int> {
        { "TutorialTex", 6 }, { "AnalyticsTex", 3 }, { "ExitTex", 3 }, { "TutorialTexes", 6 },
        { "TakikoAnimator", 4 }, { "_LoadingAnimator", 4 }, { "RewardSprites", 0 }, { "_ThemeSprite", 0 }
    };

    /// <summary>
    /// These names are the ones Engine.Launch and scene loads look up.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene("Title", BuildTitle);
        Engine.RegisterScene("Main", BuildMain);
        Engine.RegisterScene("Loading", BuildLoading);
        Engine.RegisterScene("Game", BuildGame);
        Engine.RegisterScene("Shop", BuildShop);
    }

    private static void BuildTitle()
    {
        // The order of Script calls fixes the order of objects, so Awake, Start and Update run in
        // this order.
        Script<AssetContainer>();
        Script<SoundManager>();
        Script<TitleManager>();
    }

    private static void BuildMain()
    {
        // The Camera is added after Script has filled the fields, on the same object as
        // CameraSize.
        Script<CameraSize>().gameObject.AddComponent<Camera>();
        MainManager m = Script<MainManager>();
        Script<MainSwipeDetector>();
        Script<BannerAD>();
        // Hidden popups also hide everything parented under them below, since activeInHierarchy
        // checks the parents.
        Hide(m.ExitPopUp, m.TutorialPopUp, m.SettingPopUp, m.AnalyticsPopUp, m.LanguagePopUP, m.UnityAds, m.LeaderBoard_Image, m.Achievement_Image);
        // Moves field objects from under the manager to under their popup, so that showing or
        // hiding the popup shows or hides them too, and Show prints them under the popup's path.
        Parent(m.TutorialPopUp, m.TutorialTex);
        Parent(m.AnalyticsPopUp, m.AnalyticsTex);
        Parent(m.AnalyticsPopUp, m.PlayTimeTex, m.HowManyPlayTex, m.BestScoreTex);
        Parent(m.ExitPopUp, m.ExitTex);
        Parent(m.SettingPopUp, m._SfxButtonImage);
    }

    private static void BuildLoading()
    {
        Script<LoadingManager>();
    }

    private static void BuildGame()
    {
        Script<CameraSize>().gameObject.AddComponent<Camera>();
        GameManager g = Script<GameManager>();
        UIManager u = Script<UIManager>();
        Script<GameSwipeDetector>();
        // The time slider starts full, at 20 out of 20.
        g.TimeSlider.maxValue = 20;
        g.TimeSlider.value = 20;
        Hide(u.PausePopUP, u.RestartPopUP, u.TutorialPopUp, g.ComboTex, g.TakikoImage_Up, g.TakikoImage_Left, g.TakikoImage_Right, g.TakikoImage_Down);
        Parent(u.RestartPopUP, u.RestartPopUp_ScoreTex, u.RestartPopUp_BestScoreTex, u.RestartPopUp_BubbleTex, u.RestartPopUP_StarReward);
        Parent(u.TutorialPopUp, u.TutorialTexes);
        Parent(u.PausePopUP, u._SfxButtonImage);
    }

    private static void BuildShop()
    {
        Script<CameraSize>().gameObject.AddComponent<Camera>();
        ShopManager s = Script<ShopManager>();
        // Hide takes the arrays as its params array directly, so each array's items are hidden one
        // by one.
        Hide(s.TakikoPopGroup, s.BackgroundGroup, s.BuyBubblePopUp, s.DontEnoughMoneyPopUp);
        Hide(s.Takiko_CheckImages);
        Hide(s.Takiko_NonCheckImages);
        Hide(s.TakikoPop_CheckImages);
        Hide(s.TakikoPop_NonCheckImages);
        Hide(s.Background_CheckImages);
        Hide(s.Background_NonCheckImages);
        // Image and Text arrays fit a Component[] because arrays are covariant, so one loop can
        // reparent them all.
        foreach (Component[] items in new Component[][] { s.TakikoImages, s.TakikoBubbleImages, s.TakikoBuyTexes, s.Takiko_CheckImages, s.Takiko_NonCheckImages })
            Parent(s.TakikoGroup, items);
        foreach (Component[] items in new Component[][] { s.TakikoPopImages, s.TakikoPopBubbleImages, s.TakikoPopBuyTexes, s.TakikoPop_CheckImages, s.TakikoPop_NonCheckImages })
            Parent(s.TakikoPopGroup, items);
        foreach (Component[] items in new Component[][] { s.BackGroundImages, s.BackGroundBubbleImages, s.BackGroundBuyTexes, s.Background_CheckImages, s.Background_NonCheckImages })
            Parent(s.BackgroundGroup, items);
        Parent(s.DontEnoughMoneyPopUp, s.BubbleDontenough, s.Ok);
        Parent(s.BuyBubblePopUp, s.Buy, s.Close);
        // CoScaleUp samples world point (0, 0) for characters and screen point (183, 316) for
        // backgrounds; CameraSize makes one pixel 2 × 28.093786 / 1080 world units.
        float unit = 2f * 28.093786f / Screen.width;
        Items(s.TakikoImages, new Vector2(0f, 0f));
        // If the screen were 1080 pixels wide, one pixel would be about 0.052 units and the x of
        // 183 would become (183 − 540) × 0.052 ≈ −18.57.
        Items(s.BackGroundImages, new Vector2((183f - Screen.width / 2f) * unit, (316f - Screen.height / 2f) * unit));
    }

    /// <summary>Items named by slot index, dimmed, with a box collider, slot 0 at the first point.</summary>
    private static void Items(Image[] items, Vector2 first)
    {
        for (int i = 0; i < items.Length; i++)
        {
            // Naming by slot index makes the objects read "…/0", "…/1" in Show's output.
            items[i].gameObject.name = i.ToString();
            items[i].color = new Color32(128, 128, 128, 255);
            // Slots are 10 units apart with 8-unit colliders, so neighbouring colliders leave a
            // 2-unit gap and never overlap.
            items[i].transform.position = first + new Vector2(10f * i, 0f);
            items[i].gameObject.AddComponent<BoxCollider2D>().size = new Vector2(8f, 8f);
        }
    }

    private static void Hide(params Component[] items)
    {
        foreach (Component c in items)
            c.gameObject.SetActive(false);
    }

    private static void Parent(Component parent, params Component[] children)
    {
        foreach (Component c in children)
            c.transform.SetParent(parent.transform);
    }

    private static T Script<T>() where T : MonoBehaviour
    {
        // The object is named after the script type, so paths start with the script's name.
        T script = new GameObject(typeof(T).Name).AddComponent<T>();
        foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            Type type = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
            // Only fields whose type, or whose array element type, derives from UnityEngine.Object
            // are filled; ints, strings and the like keep their defaults.
            if (!typeof(Object).IsAssignableFrom(type))
                continue;
            if (type == typeof(Camera))
            {
                // Camera fields are given Camera.main instead of a new object of their own.
                f.SetValue(script, Camera.main);
            }
            else if (f.FieldType.IsArray)
            {
                // Array elements are named "Field[0]", "Field[1]" and so on, with the length taken
                // from Size.
                Array items = Array.CreateInstance(type, Size(f.Name));
                for (int i = 0; i < items.Length; i++)
                    items.SetValue(Make(type, f.Name + "[" + i + "]", script), i);
                f.SetValue(script, items);
            }
            else
            {
                f.SetValue(script, Make(type, f.Name, script));
            }
        }
        return script;
    }

    /// <summary>Shop arrays: pop particles 4, characters 7, backgrounds 5.</summary>
    private static int Size(string field)
    {
        if (sizes.TryGetValue(field, out int size))
            return size;
        // This check must come before the "Takiko" prefix check, because "TakikoPopImages" also
        // starts with "Takiko"; "TakikoPop_CheckImages" also gives 4, "TakikoImages" gives 7.
        if (field.Contains("TakikoPop"))
            return 4;
        if (field.StartsWith("Takiko"))
            return 7;
        // Lower-casing catches both "BackGroundImages" and "Background_CheckImages" (5); any other
        // array gets no elements.
        return field.ToLower().Contains("background") ? 5 : 0;
    }

    private static Object Make(Type type, string name, Component owner)
    {
        // Assets are made with Activator's parameterless constructor and then given the field's
        // name; they get no GameObject.
        if (!typeof(Component).IsAssignableFrom(type))
        {
            Object asset = (Object)Activator.CreateInstance(type);
            asset.name = name;
            return asset;
        }
        GameObject go = new GameObject(name);
        // Each component gets its own child GameObject under the script's object, so it joins
        // Engine.Objects and is destroyed along with its owner.
        go.transform.SetParent(owner.transform);
        return go.AddComponent(type);
    }
}
