/*
 * Plays music and effects. A lazily created singleton owns one AudioSource for music, whose volume
 * the fade coroutines lerp, and it spawns sources from gameState's audio pool for one-shot or
 * looping effects. The mute flag is loaded from PlayerPrefs on enable, saved whenever it is set,
 * and applied to the music source. While muted, no effect sources are spawned.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class soundManager : MonoBehaviour {

	private static soundManager instance;
	
	public enum MUSICROOM
	{
		menu, game
	}	
		
	public AudioListener listener;
	public AudioSource _audioSorce;
	
	private bool _mute;	
	public bool alarmKill;
	
	public bool mute
	{
		get
		{
			return _mute;
		}
		set
		{
			_mute = value;
			muteHandler();
		}
	}

	public List<AudioSource> audios = new List<AudioSource>();

	/// <summary>
	/// On first access this builds a new soundManager GameObject; its OnEnable adds the listener
	/// and the music source.
	/// </summary>
	public static soundManager Instance
	{
		get
		{
			if(instance == null)
			{
					instance = new GameObject("soundManager").AddComponent<soundManager>();
			}
			
			return instance;
		}
	}
	
	public void OnEnable()
	{
		mute = System.Convert.ToBoolean(PlayerPrefs.GetInt("mute", 0));
		
		if(listener == null)
			{
			listener = gameObject.AddComponent<AudioListener>();
			}
		
		if(_audioSorce == null)
		{
			_audioSorce = gameObject.AddComponent<AudioSource>();
			_audioSorce.audio.playOnAwake = false;			
		}		
	}
	
	
	public IEnumerator fadeMusic(float to, float timer)
	{
		float start = _audioSorce.volume;
		float t = 0;
		while(t < 1)
		{
			// t rises by deltaTime / timer each frame, so timer 2 at 60 fps takes about 120
			// frames. The last step may pass 1, which Mathf.Lerp clamps to the target.
			t += Time.deltaTime * (1 / timer);
			_audioSorce.volume = Mathf.Lerp(start, to, t);
			yield return true;
		}
			
	}
	
	public IEnumerator fadeMusic(float start, float to, float timer)
	{
		float t = 0;
		while(t < 1)
		{
			// Setting alarmKill stops this fade on its next frame and resets the flag; the other
			// two fades ignore it.
			if(alarmKill)
			{
				alarmKill = false;
				yield break;
			}
			t += Time.deltaTime * (1 / timer);
			_audioSorce.volume = Mathf.Lerp(start, to, t);
			yield return true;
		}
			
	}
	
	public IEnumerator playSound(AudioClip clip)
	{		
		if(_mute) yield break;
				
		GameObject o = gameState.Instance.audioPool.Spawn(new Vector3(0,0,0), Quaternion.identity);
		AudioSource _sorce =  o.GetComponent<AudioSource>();
		
		_sorce.mute = _mute;
		_sorce.loop = false;
		_sorce.playOnAwake= false;
		_sorce.clip = clip;						
		_sorce.Play();			
		
			// The pooled object goes back to the pool after the clip's length. The null check
			// covers an object destroyed during the wait.
			yield return new WaitForSeconds(clip.length);
		
		if(o != null)
		{
			gameState.Instance.audioPool.Unspawn(o);
		}
		yield return 0;
	}
	
	/// <summary>
	/// Returns the spawned object so the caller can stop a looping clip. Returns null when muted,
	/// so callers must check for it.
	/// </summary>
	public GameObject playSound(AudioClip clip, bool loop)
	{
		if(_mute) return null;
				
		GameObject o = gameState.Instance.audioPool.Spawn(new Vector3(0,0,0), Quaternion.identity);
		AudioSource _sorce =  o.GetComponent<AudioSource>();
		
		_sorce.mute = _mute;
		_sorce.loop = loop;
		_sorce.playOnAwake= false;
		_sorce.clip = clip;
		_sorce.Play();	
		
		return o;
	}
	
	public IEnumerator switchFadeMusic(float start, float to, AudioClip clip, float timer)
	{
		_audioSorce.clip = clip;
		_audioSorce.volume = start;
		_audioSorce.Play();
		
		float t = 0;
		while(t < 1)
		{
			t += Time.deltaTime * (1 / timer);
			_audioSorce.volume = Mathf.Lerp(start, to, t);
			yield return true;
		}
	}
	

	public void playMusic(MUSICROOM mus)
	{		
		switch(mus)
		{
		case MUSICROOM.menu:
			_audioSorce.clip = res.music["titleMusic"];
			_audioSorce.audio.loop = true;
			break;
		case MUSICROOM.game:
			// The game case keeps the current clip and loop setting, then plays and fades the
			// volume from 0 to 1 over 3 seconds like the menu case.
			break;
		}	
		
		_audioSorce.audio.mute = _mute;
		_audioSorce.audio.Play(); 
		StartCoroutine(fadeMusic(0,1, 3));
	}
	
	public IEnumerator playGameMusic()
	{
		while(true)
		{	
			yield return 0;
		}
	}
	
	private void muteHandler()
	{
		if(_mute)
		{
			PlayerPrefs.SetInt("mute", 1);
		}
		else
		{
			PlayerPrefs.SetInt("mute", 0);
		}
		if(_audioSorce != null)
		{
			_audioSorce.audio.mute = _mute;
		}
	}
	
}
