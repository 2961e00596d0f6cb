/*
 * Loading-scene intro. It plays four loading animations half a second apart with pop sounds. It
 * then loads, in the background, the scene whose name was stored under LOADING_SCENE_NAME (default
 * "Game"). A slider shows the progress, and the scene switches over once loading is done.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LoadingManager : MonoBehaviour
{
		public Slider _loadingSlider;
		public Animator[] _LoadingAnimator;
		
		IEnumerator Start ()
		{
				_LoadingAnimator [0].Play ("LoadingTakiko", -1, 0f);
				yield return new WaitForSeconds (0.5f);
				_LoadingAnimator [1].Play ("LoadingTakiko", -1, 0f);
				SoundManager._instance.PlaySfx_Pop ();
				yield return new WaitForSeconds (0.5f);
				_LoadingAnimator [2].Play ("LoadingTakiko", -1, 0f);
				SoundManager._instance.PlaySfx_Pop ();
				yield return new WaitForSeconds (0.5f);
				_LoadingAnimator [3].Play ("LoadingTakiko", -1, 0f);
				SoundManager._instance.PlaySfx_Pop ();
				yield return new WaitForSeconds (1f);
				yield return null;

				string _sceneName = PlayerPrefs.GetString ("LOADING_SCENE_NAME", "Game");
		
				var op = Application.LoadLevelAsync (_sceneName);
				op.allowSceneActivation = false;
		
				// With activation held back, progress stops at 0.9 until activation is allowed, so
				// the loop waits for 0.9 rather than 1.0.
				while (op.progress < 0.9f) {
						_loadingSlider.value = op.progress;
						yield return null;
				}
		
				_loadingSlider.value = 0.98f; 
		
				yield return null;
		
				System.GC.Collect ();
				op.allowSceneActivation = true;
		}
}
