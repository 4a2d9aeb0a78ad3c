using System.Collections.Generic;
using AudioToolKit;
using UnityEngine;

/// <summary>
/// Plays a sound when used, and keeps it so that it can be stopped.
/// </summary>
public class ActionPlaySound : ActionBehaviour
{
	public string audioID;

	public List<AudioObject> playingSounds = new List<AudioObject>();

	protected override void DoActionEffect(Object obj)
	{
		AudioObject sound = this.PlaySound(audioID);
		if (sound != null)
			playingSounds.Add(sound);
	}
}
