/*
 * Runs one round of the swipe game. A timer ticks every 0.1 s and drains a slider. Each target
 * gets a random position and colour, and the two together decide which swipe direction counts.
 * GameStart starts CoTimer and draws the first target through SetSwipeString, which calls
 * CaculateSwipe to fill Swipe. The swipe detector compares its direction with Swipe and calls
 * Success or Fail, and after Success, CoSuccess draws the next target. BeforeTimeSliderMaxValue
 * holds the slider maximum saved before a grey target or fever time forces it to 50, so it can be
 * put back later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using TMPro;

public class GameManager : MonoBehaviour
{
		/// <summary>
		/// Set in Awake and cleared in OnDestroy, so it is null before Awake and after destruction;
		/// other scripts reach the live game through it.
		/// </summary>
		public static GameManager _instance;
		public Slider TimeSlider;
		public Image TimeSliderBackground;
		/* TimeSlider */
		
		float BeforeTimeSliderMaxValue;
		/* _Before TimeSlider Max Value */
		[HideInInspector]
		public int Ten_Time;
		/* Count How Many 0.1 Sec Is Passed */
	
		/* StartImage Varible */
		public Image StartTakikoImage;
		/* StartTakiko Image */
		
	
		/* TakikoImage Varible */
		public Image TakikoImage_Up;
		public Image TakikoImage_Left;
		public Image TakikoImage_Right;
		public Image TakikoImage_Down;
		/// <summary>
		/// The position image for the current target: SetSwipeString sets it and CoSuccess hides
		/// it, so a target must be drawn before Success runs.
		/// </summary>
		Image NowImage;
		
		/* Score Varible */
		[HideInInspector]
		public int ScoreInt;
		public Text ScoreTex;
		
		/* ComboVarible */
		[HideInInspector]
		public int ComboInt;
		public TextMeshProUGUI ComboTex;
		
		/* Bubble Varible */
		public TextMeshProUGUI BubbleTex;
		/// <summary>
		/// Indexed by TakikoLocation 0 to 3, so it needs four entries in the same Up, Left, Down,
		/// Right order that SetSwipeString uses.
		/// </summary>
		public Animator[] TakikoAnimator;
		/// <summary>
		/// Only its length is read, so CoSuccess waits out the hide animation.
		/// </summary>
		public AnimationClip _DisappearClip;
		
		/* TakikoVarible */
		[HideInInspector]
		public int TakikoLocation;
		/* TakikoLocation Info */
		public string TakikoColor, Swipe;
		
		
		/* IF Start, Pause, FeverTime */
		public bool IfStart;
		/// <summary>
		/// While true, every target is pink and accepts any direction, and a slider reaching zero
		/// ends fever instead of failing.
		/// </summary>
		public bool FeverTime;
		/// <summary>
		/// Set by Fail; while true the timer stops calling Fail and the non-starting swipe handlers
		/// ignore input.
		/// </summary>
		public bool Pause;
		
		/* Color */
		Color32 _Purple = new Color32(171,37,204,255);
		Color32 _Yellow = new Color32(255,255,153,255);
		Color32 _Red = new Color32(239,67,67,255);
		Color32 _Blue = new Color32(75,97,224,255);
		Color32 _Grey = new Color32(153,153,153,255);
		/// <summary>
		/// _Pink tints the slider background during fever and _Yellow restores it when fever ends.
		/// </summary>
		Color32 _Pink = new Color32(255,0,255,255);
		
		void Awake ()
		{
				_instance = this;
		}
		
		// ......................................................................................
		void OnDestroy ()
		{
				_instance = null;
		}
		void Start ()
		{
		}
		
		// ......................................................................................
		public void GameStart ()
		{
				StartTakikoImage.gameObject.SetActive (false);
				// CoTimer restarts itself after every wait, so this one start keeps the timer
				// running.
				StartCoroutine ("CoTimer");
				
				SetSwipeString ();
		}

		// -------------------------------------------------------------------------------------
		public IEnumerator CoTimer ()
		{
				// One tick per 0.1 s, so a full slider with max N lasts N ticks: a max of 20 gives
				// the player 2 s.
				TimeSlider.value = TimeSlider.value - 1;
				// On grey, not swiping is the right answer. Once value × 1.3 drops below max (50 →
				// 38, after 12 ticks or 1.2 s), it scores as a success. Success runs first, so its
				// max change is then replaced by the saved max. When that success is the 20th combo,
				// fever keeps its own window and gets the saved max back when it ends.
				if (TimeSlider.value * 1.3f < TimeSlider.maxValue && TakikoColor == "GREY") {
						float GreyBeforeMaxValue = BeforeTimeSliderMaxValue;
						Success ();
						BeforeTimeSliderMaxValue = GreyBeforeMaxValue;
						if (FeverTime == false) {
								TimeSlider.maxValue = BeforeTimeSliderMaxValue;
								TimeSlider.value = TimeSlider.maxValue;
						}
				}
				
				// Hides the combo label once half the time is used up; Success uses the same
				// half-way line to decide whether the combo continues.
				if (TimeSlider.value <= TimeSlider.maxValue / 2) {
						ComboTex.gameObject.SetActive (false);
				}
				Ten_Time++;
				// At zero, fever ends quietly instead of failing; outside fever it fails only if
				// not already paused, so a stopped round doesn't call Fail on every tick.
				if (TimeSlider.value == 0) {
						if (FeverTime == true) {
								EndFeverTime ();
						} else if (Pause == false) {
								Fail ();
						}
				}

				// After the 0.1 s wait a fresh copy of the coroutine starts, and Ten_Time counts
				// these ticks.
				yield return new WaitForSeconds (0.1f);
				StartCoroutine ("CoTimer");
		}
		
		// ......................................................................................
		public void SetSwipeString ()
		{
				// The integer overload excludes the upper bound, giving 0 to 3; 0 Up, 1 Left, 2
				// Down, 3 Right is the mapping CaculateSwipe relies on.
				TakikoLocation = Random.Range (0, 4);
				
				if (TakikoLocation == 0) {
						TakikoImage_Up.gameObject.SetActive (true);
						NowImage = TakikoImage_Up;
				} else if (TakikoLocation == 1) {
						TakikoImage_Left.gameObject.SetActive (true);
						NowImage = TakikoImage_Left;
				} else if (TakikoLocation == 2) {
						TakikoImage_Down.gameObject.SetActive (true);
						NowImage = TakikoImage_Down;
				} else if (TakikoLocation == 3) {
						TakikoImage_Right.gameObject.SetActive (true);
						NowImage = TakikoImage_Right;
				}
				
				// The colour pool grows with score: at 3 or less only purple and yellow (1/2
				// each); at 4 red and blue join at 1/6 each against 2/6 for purple and yellow; at
				// 5 all four are 1/4; from 6 grey joins and every colour is 2/10.
				if (ScoreInt > 5) {
						int Random_Color = Random.Range (0, 10);
						if (Random_Color == 0 || Random_Color == 1) {
								TakikoColor = "PURPLE";
						} else if (Random_Color == 2 || Random_Color == 3) {
								TakikoColor = "YELLOW";
						} else if (Random_Color == 4 || Random_Color == 5) {
								TakikoColor = "RED";
						} else if (Random_Color == 6 || Random_Color == 7) {
								TakikoColor = "BLUE";
						} else if (Random_Color == 8 || Random_Color == 9) {
								TakikoColor = "GREY";
						}
				} else if (ScoreInt > 4) {
						int Random_Color = Random.Range (0, 4);
						if (Random_Color == 0) {
								TakikoColor = "PURPLE";
						} else if (Random_Color == 1) {
								TakikoColor = "YELLOW";
						} else if (Random_Color == 2) {
								TakikoColor = "RED";
						} else if (Random_Color == 3) {
								TakikoColor = "BLUE";
						}
				} else if (ScoreInt > 3) {
						int Random_Color = Random.Range (0, 6);
						if (Random_Color == 0 || Random_Color == 1) {
								TakikoColor = "PURPLE";
						} else if (Random_Color == 2 || Random_Color == 3) {
								TakikoColor = "YELLOW";
						} else if (Random_Color == 4) {
								TakikoColor = "RED";
						} else if (Random_Color == 5) {
								TakikoColor = "BLUE";
						}
				} else {
						int Random_Color = Random.Range (0, 2);
						if (Random_Color == 0) {
								TakikoColor = "PURPLE";
						} else if (Random_Color == 1) {
								TakikoColor = "YELLOW";
						}
				}
				
				
				// Fever overrides the colour just drawn, so every target during fever is pink.
				if (FeverTime == true) {
						TakikoColor = "PINK";
				}
				
				if (TakikoColor == "PURPLE") {
						NowImage.sprite = AssetContainer._instance.Takiko_Purple[AssetContainer.NowTakiko];
				} else if (TakikoColor == "YELLOW") {
						NowImage.sprite = AssetContainer._instance.Takiko_Yellow[AssetContainer.NowTakiko];
				} else if (TakikoColor == "RED") {
						NowImage.sprite = AssetContainer._instance.Takiko_Red[AssetContainer.NowTakiko];
				} else if (TakikoColor == "BLUE") {
						NowImage.sprite = AssetContainer._instance.Takiko_Blue[AssetContainer.NowTakiko];
				} else if (TakikoColor == "GREY") {
						// Grey saves the current max and forces a 50-tick window; CoTimer counts
						// the wait as success and restores the saved max.
						BeforeTimeSliderMaxValue = TimeSlider.maxValue;
						TimeSlider.maxValue = 50;
						TimeSlider.value = TimeSlider.maxValue;
						NowImage.sprite = AssetContainer._instance.Takiko_Grey[AssetContainer.NowTakiko];
				} else if (TakikoColor == "PINK") {
						NowImage.sprite = AssetContainer._instance.Takiko_Pink[AssetContainer.NowTakiko];
				}
				// Runs last because Swipe depends on both the location and the final colour set
				// above.
				CaculateSwipe ();
		}

		// -------------------------------------------------------------------------------------
		public void CaculateSwipe ()
		{
				// Purple wants a swipe toward the image's position and yellow the opposite way;
				// red turns a quarter counter-clockwise (Up→L, Left→D) and blue a quarter
				// clockwise (Up→R, Left→U).
				if (TakikoColor == "PURPLE") {
						if (TakikoLocation == 0) {
								Swipe = "U";
						} else if (TakikoLocation == 1) {
								Swipe = "L";
						} else if (TakikoLocation == 2) {
								Swipe = "D";
						} else if (TakikoLocation == 3) {
								Swipe = "R";
						}
				} else if (TakikoColor == "YELLOW") {
						if (TakikoLocation == 0) {
								Swipe = "D";
						} else if (TakikoLocation == 1) {
								Swipe = "R";
						} else if (TakikoLocation == 2) {
								Swipe = "U";
						} else if (TakikoLocation == 3) {
								Swipe = "L";
						}
				} else if (TakikoColor == "RED") {
						if (TakikoLocation == 0) {
								Swipe = "L";
						} else if (TakikoLocation == 1) {
								Swipe = "D";
						} else if (TakikoLocation == 2) {
								Swipe = "R";
						} else if (TakikoLocation == 3) {
								Swipe = "U";
						}
				} else if (TakikoColor == "BLUE") {
						if (TakikoLocation == 0) {
								Swipe = "R";
						} else if (TakikoLocation == 1) {
								Swipe = "U";
								
						} else if (TakikoLocation == 2) {
								Swipe = "L";
								
						} else if (TakikoLocation == 3) {
								Swipe = "D";
						}
				} else if (TakikoColor == "GREY") {
						// "NOTHING" matches no detector direction, so any swipe on grey fails;
						// letting the timer run is the way to succeed.
						Swipe = "NOTHING";
				} else if (TakikoColor == "PINK") {
						// "ALL" is accepted by every direction handler in the detector.
						Swipe = "ALL";
				}
		}
		
		
		public void Success ()
		{
				UIManager._instance.ActiveParticle (TakikoLocation, TakikoColor);
				
				SoundManager._instance.PlaySfx_Pop ();
				// The animation restarts from time 0 on the animator at the target's position,
				// even if it was already playing.
				TakikoAnimator [TakikoLocation].Play ("Disappear", -1, 0f);
			
				// Pink hits skip the combo and timer changes, so fever's 50-tick window keeps
				// draining and can end fever.
				if (TakikoColor == "PINK") {
				
				} else {
						// The combo goes on only if more than half the time is left: with max 20,
						// a value of 11 counts, but 10 resets the combo to 0.
						if (TimeSlider.value > TimeSlider.maxValue / 2) {
								ComboInt++;
								ComboTex.gameObject.SetActive (true);
								ComboTex.text = ComboInt + "COMBO";
						} else {
								ComboInt = 0;
						}
						
						
						// Each non-pink success shortens the window by one tick until it reaches 6
						// (0.6 s): 20 becomes 19, then 18, and so on, and stays at 6.
						if (TimeSlider.maxValue > 6) {
								TimeSlider.maxValue -= 1;
						}
						TimeSlider.value = TimeSlider.maxValue;
				
						// Every 20th combo (20, 40, …) starts fever; it follows the max change, so
						// StartFeverTime saves the shortened max.
						if (ComboInt % 20 == 0 && ComboInt > 0) {
								StartFeverTime ();
						}
				}
		
				ScoreInt++;
				ScoreTex.text = "" + ScoreInt;
		
				// Bubble is a static counter on AssetContainer, so the count carries across
				// scenes; this method only adds to it.
				AssetContainer.Bubble++;
				BubbleTex.text = "" + AssetContainer.Bubble;
	
				// Started by name like CoTimer; it waits out the animation and then draws the next
				// target.
				StartCoroutine ("CoSuccess");
		}

		// .......................................................................
		public IEnumerator CoSuccess ()
		{

				// Hides the image only after the disappear clip finishes, then leaves a 0.05 s gap
				// before SetSwipeString shows the next one.
				yield return new WaitForSeconds (_DisappearClip.length);
				NowImage.gameObject.SetActive (false);
				yield return new WaitForSeconds (0.05f);


				SetSwipeString ();
		}
		
		// --------------------------------------------------------------------------------
		public void StartFeverTime ()
		{
				ComboTex.text = "FEVERTIME!";
				TimeSliderBackground.color = _Pink;
				// Saves the max so EndFeverTime can restore it; fever itself gets 50 ticks, or 5
				// s.
				BeforeTimeSliderMaxValue = TimeSlider.maxValue;
				TimeSlider.maxValue = 50;
				TimeSlider.value = TimeSlider.maxValue;
				FeverTime = true;
		}
	
		// ......................................................................................
		public void EndFeverTime ()
		{
				TimeSliderBackground.color = _Yellow;
				// Restores the max saved at fever start and refills the slider, so normal play
				// resumes with the window it had before.
				TimeSlider.maxValue = BeforeTimeSliderMaxValue;
				TimeSlider.value = TimeSlider.maxValue;
				FeverTime = false;
		}

		// ......................................................................................
		public void Fail ()
		{
				SoundManager._instance.PlaySfx_Fail ();
				// Pausing stops the detector from judging swipes and CoTimer from calling Fail
				// again.
				Pause = true;
				Debug.Log ("FAIL!");
				UIManager._instance.SetRestartPopUp_UI (); // Check Restart Pop Up
		}
		
		public IEnumerator CoFail ()
		{
				yield return new WaitForSeconds (0.6f);
		}

		// ......................................................................................		
		void Update ()
		{
				
		}


}
