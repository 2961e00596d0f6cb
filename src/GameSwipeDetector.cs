/*
 * Turns a drag with the primary mouse button into one of four swipe directions and feeds it to
 * GameManager as game input. A press stores the start point and time. On release, the drag must
 * pass a minimum distance and speed, and is then sorted by its angle to the x axis, or failing
 * that the y axis. Each handler compares the direction with GameManager.Swipe and calls Success or
 * Fail, unless the round is paused.
 */
using UnityEngine;

public class GameSwipeDetector : MonoBehaviour
{
		private const int mMessageWidth = 200;
		private const int mMessageHeight = 64;
		/// <summary>
		/// Half-width in degrees of the cone around each axis; drags between 30° and 60° off both
		/// axes match no direction.
		/// </summary>
		private const float mAngleRange = 30;
		/// <summary>
		/// Screen pixels; shorter drags are ignored whatever their speed.
		/// </summary>
		private const float mMinSwipeDist = 50.0f;
		/// <summary>
		/// Pixels per second: 100 px in 0.04 s is 2500 and counts, while 100 px in 0.1 s is 1000
		/// and is ignored.
		/// </summary>
		private const float mMinVelocity = 2000.0f;
		
		/// <summary>
		/// Index into mMessage drawn by OnGUI; 0 is the empty entry.
		/// </summary>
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
			
						// Speed is the straight-line distance over the time between press and
						// release, not the path length.
						float velocity = swipe.magnitude / t;
		
						if (velocity > mMinVelocity && swipe.magnitude > mMinSwipeDist) {
								swipe.Normalize ();
				
								// check right & left
								float angleOfSwipe = Vector2.Dot (swipe, mXAxis);
								// The dot product of a unit vector with the x axis is the cosine
								// of the angle between them, so Acos gives 0° for right and 180°
								// for left; a drag toward (0.94, 0.34) gives about 20°, which
								// counts as right.
								angleOfSwipe = Mathf.Acos (angleOfSwipe) * Mathf.Rad2Deg;
				
				
				
								if (angleOfSwipe < mAngleRange) {
										OnSwipeRight ();
								} else if ((180.0f - angleOfSwipe) < mAngleRange) {
										OnSwipeLeft ();
								} else {
										// chekc up & down
										angleOfSwipe = Vector2.Dot (swipe, mYAxis);
										// Screen y grows upward, so 0° to the y axis means up and
										// 180° means down.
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
				// Drawn every GUI pass, as a 200×64 label centred on the screen.
				GUI.Label (new Rect ((Screen.width - mMessageWidth) / 2,
			                    (Screen.height - mMessageHeight) / 2,
			                    mMessageWidth,
			                    mMessageHeight),
						mMessage [mMessageIndex]);
		}

		// ......................................................................................	
		void OnSwipeLeft ()
		{
				Debug.Log ("LEFT");
				if (GameManager._instance.Pause == false) {
						if (GameManager._instance.Swipe == "L" || GameManager._instance.Swipe == "ALL") {
								GameManager._instance.Success ();
						} else {
								GameManager._instance.Fail ();
						}
				}
		}

		void OnSwipeRight ()
		{
				Debug.Log ("RIGHT");
				if (GameManager._instance.Pause == false) {
						if (GameManager._instance.Swipe == "R" || GameManager._instance.Swipe == "ALL") {
								GameManager._instance.Success ();
						} else {
								GameManager._instance.Fail ();
						}
				}
		}
		void OnSwipeTop ()
		{
				Debug.Log ("UP");
				// Until the game has started, the first upward swipe starts it instead of being
				// judged.
				if (GameManager._instance.IfStart == false) {
						GameManager._instance.IfStart = true;
						GameManager._instance.GameStart ();
				} else if (GameManager._instance.Pause == false) {
						if (GameManager._instance.Swipe == "U" || GameManager._instance.Swipe == "ALL") {
								GameManager._instance.Success ();
						} else {
								GameManager._instance.Fail ();
						}
				}
		}

		void OnSwipeBottom ()
		{
				Debug.Log ("DOWN");
				if (GameManager._instance.Pause == false) {
						if (GameManager._instance.Swipe == "D" || GameManager._instance.Swipe == "ALL") {
								GameManager._instance.Success ();
						} else {
								GameManager._instance.Fail ();
						}
				}
		}
}
