using UnityEngine;
using System.Collections;

/// <summary>
/// Plays the effects on the scene's "EffectSoundObject" and "EffectSoundObjectTwo" and fades the
/// music of "AudioObject". Clips are loaded from Resources "Sounds/<name>".
/// </summary>
public static class AudioManager
{
	private static float soundVolume = 1.0f;
	private static float musicVolume = 0.4f;
	
	private static GameObject effectObject;
	private static GameObject effectObjectTwo;
	private static GameObject musicObject;
	
	/// <summary>
	/// Finds the sound objects of the scene just loaded; the music takes the volume set in the
	/// options.
	/// </summary>
	public static void SetSoundObjects()
	{
		effectObject = GameObject.Find("EffectSoundObject");
		effectObjectTwo = GameObject.Find("EffectSoundObjectTwo");
		musicObject = GameObject.Find("AudioObject");
		
		musicObject.audio.volume = musicVolume;
	}
	
	/// <summary>
	/// Objects of an unloaded scene compare equal to null, so a new scene's objects are found on
	/// first use.
	/// </summary>
	private static void CheckSoundObjects()
	{
		if(effectObject == null || effectObjectTwo == null || musicObject == null)
		{
			SetSoundObjects();
		}
	}
	
	public static void PlayEffect(string name)
	{
		PlayEffect(name, false, soundVolume);
	}
	
	/// <summary>
	/// Plays on the first effect object, or on the second while the first holds a looping effect.
	/// The volume is used as given.
	/// </summary>
	public static void PlayEffect(string name, bool loop, float volume)
	{
		CheckSoundObjects();
		
		AudioSource source = effectObject.audio;
		
		if(source.isPlaying && source.loop)
		{
			source = effectObjectTwo.audio;
		}
		
		source.clip = Resources.Load("Sounds/" + name, typeof(AudioClip)) as AudioClip;
		source.loop = loop;
		source.volume = volume;
		source.Play();
	}
	
	/// <summary>
	/// Like PlayEffect, but an effect of that name already playing goes on instead of restarting.
	/// </summary>
	public static void PlayLoopableEffect(string name, bool loop, float volume)
	{
		CheckSoundObjects();
		
		if(IsPlaying(effectObject.audio, name) || IsPlaying(effectObjectTwo.audio, name))
		{
			return;
		}
		
		PlayEffect(name, loop, volume);
	}
	
	public static void StopLoopableEffect(string name)
	{
		CheckSoundObjects();
		
		if(IsPlaying(effectObject.audio, name))
		{
			effectObject.audio.Stop();
		}
		
		if(IsPlaying(effectObjectTwo.audio, name))
		{
			effectObjectTwo.audio.Stop();
		}
	}
	
	private static bool IsPlaying(AudioSource source, string name)
	{
		return source.isPlaying && source.clip != null && source.clip.name == name;
	}
	
	/// <summary>
	/// Fades the music out by fadeStep of volume a frame, then stops it, when the track playing is
	/// the one named.
	/// </summary>
	public static void StopMusic(string name, float fadeStep)
	{
		CheckSoundObjects();
		
		if(musicObject.audio.clip == null || musicObject.audio.clip.name != name)
		{
			return;
		}
		
		MusicFade fade = musicObject.GetComponent<MusicFade>();
		
		if(fade == null)
		{
			fade = musicObject.AddComponent<MusicFade>();
		}
		
		fade.StartCoroutine(fade.FadeOut(fadeStep));
	}
	
	public static float GetSoundVolume()
	{
		return soundVolume;
	}
	
	public static void SetSoundVolume(float volume)
	{
		soundVolume = volume;
	}
	
	public static void SetMusicVolume(float volume)
	{
		CheckSoundObjects();
		
		musicVolume = volume;
		musicObject.audio.volume = volume;
	}
}

/// <summary>
/// Added to "AudioObject" by AudioManager.StopMusic to run the music fade.
/// </summary>
public class MusicFade : MonoBehaviour
{
	public IEnumerator FadeOut(float fadeStep)
	{
		while(audio.volume > 0)
		{
			yield return new WaitForEndOfFrame();
			audio.volume -= fadeStep;
		}
		
		audio.Stop();
	}
}
