using UnityEngine;
using AdvancedInspector;

// KEYWORDS: audio, effect, clip, sound, playback

/// <summary>
/// Plays a sound when used
/// </summary>
public class OnUsePlaySoundLEGACY : ActionBehaviour 
{
	/// The sound object to play
	public AudioClip audioClip;

	/// The delay to apply before playing the sound, in seconds. 0 by default.
	public float playDelay = 0;

	/// Whether to loop or not the sound
	public bool loop = false;

	/// an optional audiosource to use to play the sound clip
	public AudioSource overrideAudioSource;

	/// Defines whether or not the sound being used should be stopped OnDestroy.
	public bool stopPlayingOnDestroy = false;

	private AudioSource cachedAudioSource;

	protected override void DoActionEffect(Object obj)
	{
		// The source is resolved on every use. Without an override, an AudioSource on this object
		// is required.
		cachedAudioSource = overrideAudioSource != null ? overrideAudioSource : GetComponent<AudioSource>();

		cachedAudioSource.clip = audioClip;
		cachedAudioSource.loop = loop;

		// A delay of zero or less plays at once.
		if (playDelay > 0)
			Invoke ("PlayDelayed", playDelay);
		else
			PlayDelayed();
	}

	/// <summary>
	/// Plays on the source resolved by the most recent use.
	/// </summary>
	public virtual void PlayDelayed () => cachedAudioSource.Play();

	#region MonoBehaviour
	/// <summary>
	/// OnDestroy, stops the sound if needed.
	/// </summary>
	void OnDestroy()
	{
		// Drops a pending delayed play so it cannot fire after destruction.
		CancelInvoke("PlayDelayed");

		// cachedAudioSource stays null until the first use, so an action never used stops nothing.
		if (cachedAudioSource && stopPlayingOnDestroy)
			cachedAudioSource.Stop();
	}
	#endregion
}
