/*
 * Uses the same swipe detection as the game scene: a primary-button press and release, at least 50
 * px and 2000 px/s, inside 30° cones around each axis. Here each direction acts as a menu button:
 * up plays, left opens the tutorial, right opens the settings and down goes to the shop.
 */
using UnityEngine;

public class MainSwipeDetector : MonoBehaviour
{
		private const int mMessageWidth = 200;
		private const int mMessageHeight = 64;
		private const float mAngleRange = 30;
		private const float mMinSwipeDist = 50.0f;
		private const float mMinVelocity = 2000.0f;
		
		private int mMessageIndex;
		private Vector2 mStartPosition;
		private float mSwipeStartTime;
		
		private readonly Vector2 mXAxis = new Vector2 (1, 0);
		private readonly Vector2 mYAxis = new Vector2 (0, 1);
		private readonly string[] mMessage = new string[] {
				string.Empty,
				"Swipe Left",
				"Swipe Right",
				"Swipe Top",
				"Swipe Bottom"
		};
		
		void Start ()
		{
	
		}

		// ......................................................................................	
		void Update ()
		{
				if (Input.GetMouseButtonDown (0)) {
						mStartPosition = new Vector2 (Input.mousePosition.x, Input.mousePosition.y);
						mSwipeStartTime = Time.time;
				}
		
				if (Input.GetMouseButtonUp (0)) {
						float t = Time.time - mSwipeStartTime;
						Vector2 endPos = new Vector2 (Input.mousePosition.x, Input.mousePosition.y);
						Vector2 swipe = endPos - mStartPosition;
			
						// Speed over the whole drag time; both thresholds below must pass before
						// the direction is checked.
						float velocity = swipe.magnitude / t;
			
						if (velocity > mMinVelocity && swipe.magnitude > mMinSwipeDist) {
								swipe.Normalize ();
				
						// check right & left
						float angleOfSwipe = Vector2.Dot (swipe, mXAxis);
						// Acos of the dot with the x axis gives 0° for a rightward drag and 180°
						// for a leftward one.
						angleOfSwipe = Mathf.Acos (angleOfSwipe) * Mathf.Rad2Deg;
				
				
				
								if (angleOfSwipe < mAngleRange) {
										OnSwipeRight ();
								} else if ((180.0f - angleOfSwipe) < mAngleRange) {
										OnSwipeLeft ();
								} else {
										// chekc up & down
										angleOfSwipe = Vector2.Dot (swipe, mYAxis);
										// Screen y grows upward, so 0° here is a swipe to the top.
										angleOfSwipe = Mathf.Acos (angleOfSwipe) * Mathf.Rad2Deg;
						
										if (angleOfSwipe < mAngleRange) {
												OnSwipeTop ();
										} else if ((180.0f - angleOfSwipe) < mAngleRange) {
												OnSwipeBottom ();
										} else {
												mMessageIndex = 0;
										}
								}
						}
				}
		}

		// ......................................................................................	
		void OnGUI ()
		{
				GUI.Label (new Rect ((Screen.width - mMessageWidth) / 2,
			                    (Screen.height - mMessageHeight) / 2,
			                    mMessageWidth,
			                    mMessageHeight),
						mMessage [mMessageIndex]);
		}

		// ......................................................................................	
		void OnSwipeTop ()
		{
				// Plays the button sound and goes through the Loading scene to the game, just like
				// pressing the Play button.
				MainManager._instance.BUTTON_Play ();
		}

		void OnSwipeLeft ()
		{
				MainManager._instance.BUTTON_Tutorial ();
		}
	
		void OnSwipeRight ()
		{
				MainManager._instance.BUTTON_Setting ();
		}
	
		void OnSwipeBottom ()
		{
				// Opens the shop through the Loading scene, just like pressing the Shop button.
				MainManager._instance.BUTTON_Shop ();
		}
}
