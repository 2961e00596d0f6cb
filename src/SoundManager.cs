/*
 * Keeps one sound player alive across scene loads; any later copy destroys its own GameObject in
 * Awake. Each play method fires its clip as a one-shot on the shared source, so sounds can
 * overlap.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

    public static SoundManager _instance;

    public AudioSource _sfxAudioSource;

    public AudioClip _Sfx_Button_Clip;
    public AudioClip _Sfx_Pop_Clip;

    public AudioClip _Sfx_Fail_Clip;

    
    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {

            Destroy(this.gameObject);
        }
    }

	public void PlaySfx_Button()
	{
		_sfxAudioSource.PlayOneShot (_Sfx_Button_Clip);
	}

	public void PlaySfx_Pop()
	{
		_sfxAudioSource.PlayOneShot (_Sfx_Pop_Clip);
	}

	public void PlaySfx_Fail()
	{
		_sfxAudioSource.PlayOneShot (_Sfx_Fail_Clip);
	}

}
