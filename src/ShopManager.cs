/*
 * Runs the shop scene, where slots in three item categories can be bought with the bubble balance
 * held in AssetContainer and, once owned, selected. Start sets every price to 200 and draws each
 * slot as owned or for sale from AssetContainer's ownership arrays. It then localizes the popup
 * texts and starts a looping highlight coroutine. Slot buttons take a buy path or a select path
 * depending on whether the slot's price bubble is still showing, so that bubble's active state
 * also marks ownership. Purchases and selections are written to both AssetContainer and
 * PlayerPrefs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Xml.Serialization;


// 상점 씬 매니저.
public class ShopManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null outside this scene's lifetime.
    /// </summary>
    public static ShopManager _instance;

    /// <summary>
    /// Per-slot arrays within a category are index-aligned: slot i uses element i of its image,
    /// bubble, price text, check and non-check arrays, and of its price and ownership arrays.
    /// </summary>
    public Image[] TakikoImages;
    public Image[] TakikoBubbleImages;
    public Text[] TakikoBuyTexes;

    /// <summary>
    /// Check marks the selected slot and NonCheck marks owned but unselected slots; the code sets
    /// neither for slots not yet owned.
    /// </summary>
    public Image[] Takiko_CheckImages;
    public Image[] Takiko_NonCheckImages;


    public Image[] TakikoPopImages;
    public Image[] TakikoPopBubbleImages;
    public Text[] TakikoPopBuyTexes;

    public Image[] TakikoPop_CheckImages;
    public Image[] TakikoPop_NonCheckImages;


    public Image[] BackGroundImages;
    public Image[] BackGroundBubbleImages;
    public Text[] BackGroundBuyTexes;

    public Image[] Background_CheckImages;
    public Image[] Background_NonCheckImages;


    public Image TakikoGroup;
    public Image TakikoPopGroup;
    public Image BackgroundGroup;


    public Text BubbleTex;

    /// <summary>
    /// Ownership flags loaded from AssetContainer, where 1 means owned; a purchase sets the entry
    /// to 1.
    /// </summary>
    [HideInInspector]
    public int[] TakikoArray;

    [HideInInspector]
    public int[] TakikoPopArray;

    [HideInInspector]
    public int[] BackgrondArray;




    /// <summary>
    /// Per-slot prices, sized from the matching image arrays by First_PriceSet.
    /// </summary>
    [HideInInspector]
    public int[] TakikoPriceArray;
    [HideInInspector]
    public int[] TakikoPopPriceArray;
    [HideInInspector]
    public int[] BackgroundPriceArray;




    public Image BuyBubblePopUp;
    public Image DontEnoughMoneyPopUp;
    public Text BubbleDontenough;
    public Text Buy;
    public Text Ok;
    public Text Close;



    // 전체 부풍선 상점 버튼.
    public void OpenBuyBubblePopUp()
    {
        BuyBubblePopUp.gameObject.SetActive (true);
    }


    // 부족한 풍선 수 팝업.
    public void ClosePopUP()
    {
        // Hides both popups together, so this one handler closes either the not-enough popup or
        // the buy popup.
        DontEnoughMoneyPopUp.gameObject.SetActive (false);
        BuyBubblePopUp.gameObject.SetActive (false);
    }



    // # 팝업 슬라이더
    public Image TakikoSliderImage;
    public Image TakikoPopSliderImage;
    public Image BackgroundSliderImage;


    public Camera MainCamera;

    /// <summary>
    /// Scratch values for CoScaleUp's raycast; a zero direction turns the raycast into a point test
    /// at wp.
    /// </summary>
    Vector2 wp = Vector2.zero;
    private RaycastHit2D hit;
    private Ray2D ray;

    private Vector3 PositionVector;


    void Awake()
    {
        _instance = this;
    }

    void OnDestroy()
    {
        _instance = null;
    }

    void Start ()
    {
      
		// Prices must exist before FirstSetShop_UI writes them into the price texts.
		First_PriceSet ();
        FirstSetShop_UI();

        ShopScene_Localizing ();
        StartCoroutine (CoScaleUp ());
    }


    /// <summary>
    /// Every 0.25 seconds, finds the slot under a fixed point of the active group and enlarges it.
    /// The object that is hit must be named with its slot index, which int.Parse reads; every image
    /// is reset to scale 1 and that one set to 1.2. Instead of looping, each pass starts a fresh
    /// copy of itself after the wait.
    /// </summary>
    public IEnumerator CoScaleUp()
    {
        if (TakikoGroup.gameObject.activeSelf) {
            // The Takiko group probes world point (0,0) directly.
            wp = new Vector3 (0.0f, 0f, 0f);
            Debug.Log ("MP = " + wp);

            ray = new Ray2D (wp, Vector2.zero );
            hit = Physics2D.Raycast (ray.origin, ray.direction);

            if (hit) {
                string nameObj = hit.transform.gameObject.name ;

                Debug.Log (nameObj);

                for (int i = 0; i < TakikoImages.Length; i++) {
                    TakikoImages [i].rectTransform.localScale = new Vector2 (1f, 1f);
                    TakikoImages [int.Parse(nameObj)].rectTransform.localScale = new Vector2 (1.2f, 1.2f);
                }
            }







        } else if (TakikoPopGroup.gameObject.activeSelf) {
            
        } else if (BackgroundGroup.gameObject.activeSelf) {

            // Screen point (183,316) is converted to world space through MainCamera before
            // probing, unlike the Takiko branch.
            PositionVector = new Vector3 (183f, 316f, 0f);

            wp = MainCamera.ScreenToWorldPoint (PositionVector);
            Debug.Log ("MP = " + Input.mousePosition);

            ray = new Ray2D (wp, Vector2.zero );
            hit = Physics2D.Raycast (ray.origin, ray.direction);

            if (hit) {
                string nameObj = hit.transform.gameObject.name ;

                Debug.Log (nameObj);

                for (int i = 0; i < BackGroundImages.Length; i++) {
                    BackGroundImages [i].rectTransform.localScale = new Vector2 (1f, 1f);
                    BackGroundImages [int.Parse(nameObj)].rectTransform.localScale = new Vector2 (1.2f, 1.2f);
                }
            }

        }
        yield return new WaitForSeconds (0.25f);
        // The self-restart keeps the cycle running for the life of this behaviour.
        StartCoroutine (CoScaleUp ());
    }


    // 처음 상점에서 보여지는 데이터 셋팅 (첫번째 셋팅)
    void FirstSetShop_UI()
     {
        // Shows the saved balance before the category slots are drawn.
        BubbleTex.text = AssetContainer.Bubble.ToString();
        FirstSetShop_UI_Takiko();
        FirstSetShop_UI_TakikoPop();
        FirstSetShop_UI_Background();
       
    }



    void First_PriceSet()
    {
        // Example: with 6 Takiko images, TakikoPriceArray gets 6 entries, each 200.
        TakikoPriceArray = new int[TakikoImages.Length];
        TakikoPopPriceArray = new int[TakikoPopImages.Length];
        BackgroundPriceArray = new int[BackGroundImages.Length];

        for (int i = 0; i < TakikoImages.Length; i++) {
            TakikoPriceArray [i] = 200;
        }

        for (int i = 0; i < TakikoPopImages.Length; i++) {
            TakikoPopPriceArray [i] = 200;
        }

        for (int i = 0; i < BackGroundImages.Length; i++) {
            BackgroundPriceArray [i] = 200;
        }

    }


    void FirstSetShop_UI_Takiko() {

        // The loop runs over this array's length, so every per-slot UI array must be at least as
        // long.
        TakikoArray = AssetContainer.GetShopData_Takiko();

        for (int i = 0; i < TakikoArray.Length; i++)
        {


            if (TakikoArray [i] == 1) {
                // Owned slots turn fully opaque white, lose their price bubble and text, and show
                // the unselected mark.
                TakikoImages [i].color = new Color32 (255, 255, 255, 255);
                TakikoBubbleImages [i].gameObject.SetActive (false);
                TakikoBuyTexes [i].gameObject.SetActive (false);
                Takiko_NonCheckImages [i].gameObject.SetActive (true);


            } else {
                TakikoBubbleImages [i].gameObject.SetActive (true);
                TakikoBuyTexes [i].text = TakikoPriceArray [i].ToString ();
            }
        }
            

            // The saved selection is marked last, replacing the unselected mark the loop gave it.
            Takiko_CheckImages [AssetContainer.NowTakiko].gameObject.SetActive (true);
            Takiko_NonCheckImages [AssetContainer.NowTakiko].gameObject.SetActive (false);
    }


    void FirstSetShop_UI_TakikoPop()
    {
        
        TakikoPopArray = AssetContainer.GetShopData_TakikoPopParticle ();

        for (int i = 0; i < TakikoPopArray.Length; i++)
        {

            if (TakikoPopArray [i] == 1) {
                TakikoPopBubbleImages [i].gameObject.SetActive (false);
                TakikoPopBuyTexes [i].gameObject.SetActive (false);
                TakikoPop_NonCheckImages [i].gameObject.SetActive (true);


            } else {
                TakikoPopBubbleImages [i].gameObject.SetActive (true);
                TakikoPopBuyTexes [i].text = TakikoPopPriceArray [i].ToString ();
            }
        
          }

        TakikoPop_CheckImages [AssetContainer.NowTakikoPopParticle].gameObject.SetActive (true);
        TakikoPop_NonCheckImages [AssetContainer.NowTakikoPopParticle].gameObject.SetActive (false);
    }

    void FirstSetShop_UI_Background()
    {

        BackgrondArray = AssetContainer.GetShopData_BackGround();

        for (int i = 0; i < BackgrondArray.Length; i++)
        {
            if (BackgrondArray [i] == 1) {
                Debug.Log ("TRUE");
                BackGroundImages [i].color = new Color32 (255, 255, 255, 255);
                BackGroundBubbleImages [i].gameObject.SetActive (false);
                BackGroundBuyTexes [i].gameObject.SetActive (false);
                Background_NonCheckImages [i].gameObject.SetActive (true);

            } else {

                Debug.Log ("FALSE");
                BackGroundBubbleImages [i].gameObject.SetActive (true);
                BackGroundBuyTexes [i].text = BackgroundPriceArray [i].ToString ();
            }
        }

        Background_CheckImages [AssetContainer.NowBackGround].gameObject.SetActive (true);
        Background_NonCheckImages [AssetContainer.NowBackGround].gameObject.SetActive (false);

    }


    void ShopScene_Localizing()
    {
        // Popup texts come from DataIOUtil by fixed indices 12 through 15.
        BubbleDontenough.text = DataIOUtil.GetLanguage (12);
        Buy.text = DataIOUtil.GetLanguage (13);
        Ok.text = DataIOUtil.GetLanguage (14);
        Close.text = DataIOUtil.GetLanguage (15);
    }

    public void ChangeGroup_Takiko()
    {
        // Exactly one group stays active, and CoScaleUp picks its branch from that.
        TakikoGroup.gameObject.SetActive (true);
        TakikoPopGroup.gameObject.SetActive (false);
        BackgroundGroup.gameObject.SetActive (false);
    }

    public void ChagneGroup_TakikoPop()
    {
        TakikoGroup.gameObject.SetActive (false);
        TakikoPopGroup.gameObject.SetActive (true);
        BackgroundGroup.gameObject.SetActive (false);
    }

    public void ChangeGroup_Background()
    {
        TakikoGroup.gameObject.SetActive (false);
        TakikoPopGroup.gameObject.SetActive (false);
        BackgroundGroup.gameObject.SetActive (true);
    }

  


    public void Button_Takiko( int index)
    {
   
        // A hidden price bubble means the slot is owned, so the press selects it; otherwise the
        // press tries to buy it.
        if (TakikoBubbleImages [index].gameObject.activeSelf == false) {
            Change_Takiko (index);
        } else {
            Buy_Takiko (index);
        }
    }



    /// <summary>
    /// Moves the selection mark. The old selection must be cleared before NowTakiko is overwritten,
    /// because its index is read from that field. Selecting the current slot leaves it checked.
    /// </summary>
    void Change_Takiko(int index)  
    {

        // 원상복구
        Takiko_CheckImages [AssetContainer.NowTakiko].gameObject.SetActive (false);
        Takiko_NonCheckImages [AssetContainer.NowTakiko].gameObject.SetActive (true);


        // 교체
        AssetContainer.NowTakiko = index;
        // Persisted so the choice survives a restart.
        PlayerPrefs.SetInt ("NOWTAKIKO", AssetContainer.NowTakiko);


        // 변경부분
        Takiko_CheckImages [AssetContainer.NowTakiko].gameObject.SetActive (true);
        Takiko_NonCheckImages [AssetContainer.NowTakiko].gameObject.SetActive (false);
    }

    void Buy_Takiko(int index)
    {
        // A balance equal to the price is enough.
        if (AssetContainer.Bubble >= TakikoPriceArray [index]) {
            // Example: a balance of 250 and a price of 200 leave 50, which is shown and saved
            // under "BUBBLE".
            AssetContainer.Bubble = AssetContainer.Bubble - TakikoPriceArray [index];
            BubbleTex.text = AssetContainer.Bubble.ToString ();
            PlayerPrefs.SetInt ("BUBBLE", AssetContainer.Bubble);

            TakikoArray [index] = 1;
            // Ownership is saved per slot; for example, index 3 writes key "TAKIKO3" = 1.
            PlayerPrefs.SetInt (string.Format ("TAKIKO{0}", index.ToString()) , 1 );

            TakikoImages [index].color = new Color32 (255, 255, 255, 255);
            TakikoBubbleImages [index].gameObject.SetActive (false);
            TakikoBuyTexes [index].gameObject.SetActive (false);


            // A fresh purchase is selected at once.
            Change_Takiko (index);




            // The collector check counts a slot as owned once its price bubble is no longer
            // active, so a single active bubble blocks the achievement.
            bool isAll = true;
            for (int i = 0; i < TakikoImages.Length; i++) {
                if (TakikoBubbleImages [i].IsActive ()) {
                    isAll = false;
                }
            }
            if (isAll) {
                AchievementManager.CheckAchievement (AchievementManager.ACHIEVEMENT_TYPE.COLLECTOR);
            }

            // Checked on every successful Takiko purchase, not only the first one.
            AchievementManager.CheckAchievement (AchievementManager.ACHIEVEMENT_TYPE.FIRSTPOPO);

        } else {
            // On failure nothing is spent or saved; only the popup appears, and ClosePopUP
            // dismisses it.
            DontEnoughMoneyPopUp.gameObject.SetActive (true);
        }
    }


    /// <summary>
    /// Routes particle slots between owning and buying in the same way as Button_Takiko.
    /// </summary>
    public void Button_TakikoPop( int index)
    {
        if (TakikoPopBubbleImages [index].gameObject.activeSelf == false) {
            Change_TakikoPop (index);
        } else {
            Buy_TakikoPop (index);
        }
    }

    /// <summary>
    /// Uses the same clear-then-reassign order as Change_Takiko, persisted under
    /// "NOWTAKIKOPOPPARTICLE".
    /// </summary>
    void Change_TakikoPop(int index)
    {
        // 원상복구
        TakikoPop_CheckImages [AssetContainer.NowTakikoPopParticle].gameObject.SetActive (false);
        TakikoPop_NonCheckImages [AssetContainer.NowTakikoPopParticle].gameObject.SetActive (true);

        // 교체
        AssetContainer.NowTakikoPopParticle = index;
        PlayerPrefs.SetInt ("NOWTAKIKOPOPPARTICLE", AssetContainer.NowTakikoPopParticle);


        // 변경부분
        TakikoPop_CheckImages [AssetContainer.NowTakikoPopParticle].gameObject.SetActive (true);
        TakikoPop_NonCheckImages [AssetContainer.NowTakikoPopParticle].gameObject.SetActive (false);
    }

    /// <summary>
    /// Follows the flow of Buy_Takiko with key "TAKIKOPOPPARTICLE{index}", but leaves the slot
    /// image colour unchanged and runs no achievement checks.
    /// </summary>
    void Buy_TakikoPop(int index)
    {
        if (AssetContainer.Bubble >= TakikoPopPriceArray [index]) {
            AssetContainer.Bubble = AssetContainer.Bubble - TakikoPopPriceArray [index];
            BubbleTex.text = AssetContainer.Bubble.ToString ();
            PlayerPrefs.SetInt ("BUBBLE", AssetContainer.Bubble);

            TakikoPopArray [index] = 1;
            PlayerPrefs.SetInt (string.Format ("TAKIKOPOPPARTICLE{0}", index.ToString ()) , 1);
            TakikoPopBubbleImages [index].gameObject.SetActive (false);
            TakikoPopBuyTexes [index].gameObject.SetActive (false);

            Change_TakikoPop (index);
        } else {
            DontEnoughMoneyPopUp.gameObject.SetActive (true);
        }
    }



    /// <summary>
    /// Same routing for background slots, keyed on the background price bubble.
    /// </summary>
    public void Button_Background( int index)
    {
        if (BackGroundBubbleImages [index].gameObject.activeSelf == false) {
            Change_Background (index);
        } else {
            Buy_Background (index);
        }
    }

    /// <summary>
    /// Same ordering rule as Change_Takiko: the old check is cleared before NowBackGround changes.
    /// </summary>
    void Change_Background(int index)
    {
        Background_CheckImages [AssetContainer.NowBackGround].gameObject.SetActive (false);
        Background_NonCheckImages [AssetContainer.NowBackGround].gameObject.SetActive (true);

        AssetContainer.NowBackGround = index;
        PlayerPrefs.SetInt ("NOWBACKGROUND", AssetContainer.NowBackGround);

        Background_CheckImages [AssetContainer.NowBackGround].gameObject.SetActive (true);
        Background_NonCheckImages [AssetContainer.NowBackGround].gameObject.SetActive (false);
    }

    /// <summary>
    /// Follows the flow of Buy_Takiko, saving ownership under "BACKGROUND{index}", with no
    /// achievement checks.
    /// </summary>
    void Buy_Background(int index)
    {
        if (AssetContainer.Bubble >= BackgroundPriceArray [index]) {
            AssetContainer.Bubble = AssetContainer.Bubble - BackgroundPriceArray [index];
            BubbleTex.text = AssetContainer.Bubble.ToString ();
            PlayerPrefs.SetInt ("BUBBLE", AssetContainer.Bubble);

            BackGroundImages [index].color = new Color32 (255, 255, 255, 255);
            BackgrondArray [index] = 1;
            PlayerPrefs.SetInt (string.Format ("BACKGROUND{0}", index.ToString() ) , 1);
            BackGroundBubbleImages [index].gameObject.SetActive (false);
            BackGroundBuyTexes [index].gameObject.SetActive (false);


            Change_Background (index);
        } else {
            DontEnoughMoneyPopUp.gameObject.SetActive (true);
        }
    }

    // 씬이동
    public void GotoMainScene()
    {
        // Loads the scene by name, so a scene called "Main" must be in the build settings.
        Application.LoadLevel ("Main");
    }

    void Update()
    {
        // The Escape key leaves the shop the same way GotoMainScene does.
        if (Input.GetKeyDown (KeyCode.Escape)) {
            Application.LoadLevel ("Main");
        }
    }

  
}
