using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// The Main scene's banner. It is not shown once the no-ads purchase is saved under "NOADS".
/// </summary>
public class BannerAD : MonoBehaviour
{
    public static BannerAD _instance;

    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        if (PlayerPrefs.GetInt("NOADS", 0) != 1)
        {
            Advertisement.ShowBanner();
        }
    }

    public void DestroyBanner()
    {
        Advertisement.DestroyBanner();
    }
}
