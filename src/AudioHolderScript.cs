/*
 * Keeps one persistent audio object and routes game sound through static calls. The first instance
 * to wake registers itself in a static field and survives scene loads. Static methods reach it
 * through GetScript and look clips up by name in its inspector list. Music loops on its own
 * AudioSource, and one-shots play through AudioSource.PlayClipAtPoint. Muting is a static flag:
 * one-shot calls return early while it is set, and the master mixer's Volume parameter is driven
 * at the same time, which also silences music.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioHolderScript : MonoBehaviour
{

	//--------------------------------------------------------------
	static string currentMusicPlayingName = string.Empty;

	/// <summary>
	/// Matched by name in list order, so the first clip with a given name wins and later duplicates
	/// are never found.
	/// </summary>
	public List<AudioClip> audioClips;
	static AudioHolderScript script;
	static bool isMuted = false;


	//--------------------------------------------------------------
	void Awake()
	{
		// The first instance persists and stays the one in use; a copy that wakes later, when its
		// scene loads again, is removed.
		if (script != null && script != this) {
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
		script = this;
	}
	//--------------------------------------------------------------
	public static void SetMuteState(bool _isMuted) {
		isMuted = _isMuted;
        
		if (isMuted) {
			// Requires GameControllerScript to be present; -80 is the mixer's minimum level, and
			// ClearFloat below returns the parameter to the mixer's own snapshot value.
			GameControllerScript.Script().masterAudioMixer.SetFloat("Volume",  -80f);
		} else {
			GameControllerScript.Script().masterAudioMixer.ClearFloat("Volume");
		}
	}

	//--------------------------------------------------------------
	public static void Music(string name)
	{
		// already playing this track?
		if (currentMusicPlayingName == name) {
			return;
		}
		// The name is recorded before the instance lookup, so if no instance exists yet, a later
		// call with the same name returns at the check above and is not retried.
		currentMusicPlayingName = name;

		AudioHolderScript h = GetScript();
		if (h == null)
			return;

		h._Music(name);
	}

	//--------------------------------------------------------------
	public static void OneShot(string name)
	{
		if (isMuted) { return; }

		AudioHolderScript h = GetScript();
		if (h == null)
			return;

		h._OneShot(name);
	}
	//--------------------------------------------------------------
	public static void OneShot(AudioClip clip, float volume = 1)
	{
		if (isMuted) { return; }
		if (clip == null)
			return;

		AudioHolderScript h = GetScript();
		if (h == null)
			return;

		// The clip is passed on by name and looked up again, so a clip that is not in audioClips
		// does not play.
		h._OneShot(clip.name, volume);
	}

	//--------------------------------------------------------------
	public static void OneShotAt(string name, Vector3 pos, float volume=1)
	{
		if (isMuted) { return; }

		if (!IsInDistance(pos))
			return;

		AudioHolderScript h = GetScript();
		if (h == null)
			return;

		h._OneShotAt(name, pos,volume);
	}
	//--------------------------------------------------------------
	public static void OneShotAt(AudioClip clip, Vector3 pos, float volume = 1)
	{
		if (isMuted) { return; }

		if (clip == null)
			return;

		if (!IsInDistance(pos))
			return;

		AudioHolderScript h = GetScript();
		if (h == null)
			return;

		h._OneShotAt(clip.name, pos, volume);
	}
	//--------------------------------------------------------------
	public static void OneShotAt(AudioClip clip, GameObject go, float volume=1)
	{

		if (isMuted) { return; }

		if (clip == null)
			return;

		if (!IsInDistance(go.transform.position))
			return;

		AudioHolderScript h = GetScript();
		if (h == null)
			return;

		h._OneShotAt(clip.name, go.transform.position, volume);
	}
	//--------------------------------------------------------------
	// Is the distance close enough to worry about playing the sound?
	static bool IsInDistance(Vector3 pos)
	{
		return true;
	}

	//--------------------------------------------------------------
	public static void OneShotAtRandom(string[] names, Vector3 pos)
	{
		if (isMuted) { return; }

		if (!IsInDistance(pos))
			return;

		AudioHolderScript h = GetScript();
		if (h == null)
			return;

		// The integer overload of Random.Range excludes its upper bound, so each index from 0 to
		// Length-1 is equally likely; an empty array yields 0 and the indexing throws.
		string name = names[Random.Range(0, names.Length)];

		h._OneShotAt(name, pos);
	}

	public static AudioClip GetClipByName(string name) {
		// Returns null when no listed clip has that name.
		return GetScript()._GetClip(name);
	}

	//--------------------------------------------------------------
	static AudioHolderScript GetScript()
	{
		return script;
	}
	//--------------------------------------------------------------
	public void _Music(string name)
	{
		var clip = _GetClip(name);
		// Requires an AudioSource on the holder's own GameObject; an unknown name leaves it with a
		// null clip, which plays nothing.
		AudioSource source = gameObject.GetComponent<AudioSource>();

		source.clip = clip;
		source.loop = true;
		source.Play();
	}
	//--------------------------------------------------------------
	public void _OneShot(string name, float volume=1)
	{
		var clip = _GetClip(name);
		if (clip == null)
			return;

        // Plays at the world origin; PlayClipAtPoint creates a temporary source there and removes
        // it after the clip ends.
        AudioSource.PlayClipAtPoint(clip, Vector3.zero, volume);
	}
	//--------------------------------------------------------------
	public void _OneShotAt(string name, Vector3 pos, float volume = 1)
	{
		var clip = _GetClip(name);
		if (clip == null)
			return;

		AudioSource.PlayClipAtPoint(clip, pos, volume);
	}
	//--------------------------------------------------------------
	AudioClip _GetClip(string name)
	{
		foreach (var clip in audioClips) {
			if (clip.name == name) {
				return clip;
			}
		}

		return null;
	}
	//--------------------------------------------------------------
}
