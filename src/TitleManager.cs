using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System;



public class TitleManager : MonoBehaviour
{
    public Slider _loadingSlider;

	IEnumerator Start ()
	{



        yield return new WaitForSeconds (1.0f);
    
		// 이 코루틴 현재 코드가 실행 되자마자 종료됨
		// 의미없는 한프레임 추가 하여 정상 작동하게 함
		yield return null;


        string _sceneName = "Main"; 
		AsyncOperation op = Application.LoadLevelAsync (_sceneName);
		// Activation is held back so the bar can reach its last value before the scene switches;
		// progress stops at 0.9 until activation is allowed.
		op.allowSceneActivation = false;

		while( op.progress < 0.9f)
		{
			_loadingSlider.value = op.progress;
			yield return null;
		}

		_loadingSlider.value = 0.98f;
		yield return null;

		// Runs a collection before activating the Main scene.
		System.GC.Collect ();

		op.allowSceneActivation = true;
	}
}
