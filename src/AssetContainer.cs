/*
 * Acts as a persistent singleton that loads saved player progress from PlayerPrefs into static
 * fields, counts play time once a second, and reports which shop items are owned. Awake keeps the
 * first instance alive across scene loads; Start then loads the saved values and starts the timer
 * coroutine. Card sprites are loaded from Resources once and cached by key. The purchase methods
 * save to PlayerPrefs and then update UI through the ShopManager, MainManager and BannerAD
 * singletons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AssetContainer : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to run Awake, and used by other scripts to reach the instance
    /// methods.
    /// </summary>
    public static AssetContainer _instance;

    public static int Bubble;
    public static int BestScore;
    public static int NowTakiko;
    public static int NowTakikoPopParticle;
    public static int NowTakikoDieAnimation;
    public static int NowBackGround;
    public static string NowLanguage;
    public static int PlayTime;
    public static int HowManyPlay;

    public static Color32 _Whole_Pink = new Color32(248, 218, 218, 255);
    public static Color32 _Whole_SkyBlue = new Color32(218, 248, 248, 255);
    public static Color32 _Whole_Green = new Color32(218, 248, 219, 255);
    public static Color32 _Whole_Purple = new Color32(236, 214, 255, 255);
    public static Color32 _Whole_Blue = new Color32(213, 250, 255, 255);

    public Dictionary<string, Sprite> _cardDic = new Dictionary<string, Sprite>();

    public Sprite[] Takiko_Purple;
    public Sprite[] Takiko_Yellow;
    public Sprite[] Takiko_Red;
    public Sprite[] Takiko_Blue;
    public Sprite[] Takiko_Grey;
    public Sprite[] Takiko_Pink;

    public Sprite[] BackGroundSprite;
    public Sprite[] _ThemeSprite;

    private string CARD_TEXTURE_PATH;
    private void Awake()
    {
        // Only the first instance is kept; any later copy, such as one in a reloaded scene,
        // destroys its own GameObject.
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        GetFirstData();
        StartCoroutine("CoTimerPlayTime");
    }

    void GetFirstData()
    {
        Bubble = PlayerPrefs.GetInt("BUBBLE", 0);
        BestScore = PlayerPrefs.GetInt("BESTSCORE", 0);
        NowTakiko = PlayerPrefs.GetInt("NOWTAKIKO", 0);
        NowTakikoPopParticle = PlayerPrefs.GetInt("NOWTAKIKOPOPPARTICLE", 0);
        NowTakikoDieAnimation = PlayerPrefs.GetInt("NOWTAKIKODIEANIMATION", 0);
        NowBackGround = PlayerPrefs.GetInt("NOWBACKGROUND", 0);
        // Marks item 0 of these three shop lists as owned on every launch, so the default item
        // always reads 1 in the GetShopData arrays.
        PlayerPrefs.SetInt("TAKIKO0", 1);
        PlayerPrefs.SetInt("TAKIKOPOPPARTICLE0", 1);
        PlayerPrefs.SetInt("BACKGROUND0", 1);
        NowLanguage = PlayerPrefs.GetString("NOWLANGUAGE", "ENGLISH");
        PlayTime = PlayerPrefs.GetInt("PLAYTIME", 0);
        HowManyPlay = PlayerPrefs.GetInt("HOWMANYPLAY", 0);
    }
    /// <summary>
    /// Each run waits one second and then starts a new copy of itself, so PlayTime rises by one
    /// about every second. The check runs before the increment, so in Main the ad object is
    /// activated at PlayTime 0, 360, 720 and so on.
    /// </summary>
    public IEnumerator CoTimerPlayTime()
    {
        yield return new WaitForSeconds(1.0f);
        if (SceneManager.GetActiveScene().name == "Main")
        {
            if (PlayTime % 360 == 0)//광고 시간 재기 6분
            {
                MainManager._instance.UnityAds.gameObject.SetActive(true);
            }
            Debug.Log("1!!");
        }
        PlayTime++;
        StartCoroutine("CoTimerPlayTime");
    }
    /// <summary>
    /// Reads keys TAKIKO0 to TAKIKO6 into a seven-slot array; a missing key gives 0 and an owned
    /// item gives 1. The two methods below follow the same pattern with four and five slots.
    /// </summary>
    public static int[] GetShopData_Takiko()
    {
        int[] _Takiko = new int[7];
        for (int i = 0; i < _Takiko.Length; i++)
        {
            _Takiko[i] = PlayerPrefs.GetInt(string.Format("TAKIKO{0}", i.ToString()), 0);
        }
        return _Takiko;
    }
    public static int[] GetShopData_TakikoPopParticle()
    {
        int[] _TakikoPopParticle = new int[4];
        for (int i = 0; i < _TakikoPopParticle.Length; i++)
        {
            _TakikoPopParticle[i] = PlayerPrefs.GetInt(string.Format("TAKIKOPOPPARTICLE{0}", i.ToString()), 0);
        }
        return _TakikoPopParticle;
    }
    public static int[] GetShopData_BackGround()
    {
        int[] _BackGround = new int[5];
        for (int i = 0; i < _BackGround.Length; i++)
        {
            _BackGround[i] = PlayerPrefs.GetInt(string.Format("BACKGROUND{0}", i.ToString()), 0);
        }
        return _BackGround;
    }
    /// <summary>
    /// Editor callback that sorts each sprite array by asset name with string comparison, so "x10"
    /// sorts before "x2".
    /// </summary>
    void OnValidate()
    {
        System.Array.Sort(Takiko_Purple, (a, b) => a.name.CompareTo(b.name));
        System.Array.Sort(Takiko_Yellow, (a, b) => a.name.CompareTo(b.name));
        System.Array.Sort(Takiko_Red, (a, b) => a.name.CompareTo(b.name));
        System.Array.Sort(Takiko_Blue, (a, b) => a.name.CompareTo(b.name));
        System.Array.Sort(Takiko_Grey, (a, b) => a.name.CompareTo(b.name));
        System.Array.Sort(Takiko_Pink, (a, b) => a.name.CompareTo(b.name));
    }
    public void SetTheme(int index)
    {

    }
    /// <summary>
    /// The first request for a key loads the sprite from CARD_TEXTURE_PATH plus the key and caches
    /// it. Later requests return the cached entry, even when the load returned null.
    /// </summary>
    public Sprite GetcardTexture(string _key)
    {
        if (!_cardDic.ContainsKey(_key))
        {
            Sprite sprite = Resources.Load<Sprite>(string.Format("{0}{1}", CARD_TEXTURE_PATH, _key));
            _cardDic.Add(_key, sprite);
        }
        return _cardDic[_key];
    }

    /// <summary>
    /// The parameter hides the static field, so the class name is needed to reach the saved total.
    /// ShopManager._instance must exist for the text update.
    /// </summary>
    public void BuyBubble(int Bubble)
    {
        AssetContainer.Bubble += Bubble;
        PlayerPrefs.SetInt("BUBBLE", AssetContainer.Bubble);
        ShopManager._instance.BubbleTex.text = AssetContainer.Bubble.ToString();
    }
    public void BuyNoAds()
    {
        // The NOADS flag persists across launches; the main-scene ad image is hidden and the
        // banner removed right away.
        PlayerPrefs.SetInt("NOADS", 1);
        MainManager._instance.NoAdsImage.gameObject.SetActive(false);
        BannerAD._instance.DestroyBanner();
    }

    void Update()
    {
    }
}
