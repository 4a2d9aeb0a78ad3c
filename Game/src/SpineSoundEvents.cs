/*
 * A MonoBehaviour that plays named sounds through AudioToolKit.AudioController, with one public
 * virtual method per cue, so a subclass can replace any single cue. Each method passes an
 * inspector-set name string straight to Play. Most methods first check the component's enabled
 * flag. The footstep methods build their name from the current floor type reported by AgeManager,
 * and take their volume from it too.
 */
using UnityEngine;
using System;

using Random = UnityEngine.Random;

public class SpineSoundEvents : MonoBehaviour {
    
	/// <summary>
	/// Each name is passed to AudioController.Play as set in the inspector.
	/// </summary>
	public string sitDownSoundName;
	public string standUpSoundName;
	public string rockSculptSoundName;
	public string wideBrushStrokeSoundName;
	public string fastBrushStrokeSoundName;
	public string standToLeanSoundName;
	public string leanToStandSoundName;
	//CoffeeBreak
	public string coffeePourSoundName;
	public string mokaTakeSoundName;
	public string mokaDropSoundName;

	public string drinkBeginSoundName;
	public string drinkLiftObjectSoundName;
	public string drinkLayObjectSoundName;

	public string jumpStartSoundName;
	public string jumpLandSoundName;
	public string jumpscareSoundName;

	//Footsteps
	public string footstepSoundNameGenericPrefix = "Footstep"; //leaving this semi-visible in the inspector for now since it might be necessary to tweak this file at runtime

	/// <summary>
	/// Appended after the floor name only for running footsteps.
	/// </summary>
	public string footstepRunSoundNameGenericSuffix = "Run"; //same deal with this

	//CoffeeBreak
	public virtual void PlayTakeMokaSound() {
		// The enabled check lets a disabled component silence this cue while callers keep invoking
		// it.
		if(enabled)
			AudioToolKit.AudioController.Play(mokaTakeSoundName);
	}

	public virtual void PlayDropMokaSound() {
		if(enabled)
			AudioToolKit.AudioController.Play(mokaDropSoundName);
	}


	//Gurney
	public virtual void PlayJumpStartSound() {
		if(enabled)
			AudioToolKit.AudioController.Play(jumpStartSoundName);
	}
	public virtual void PlayLandSound() {
		if(enabled)
			AudioToolKit.AudioController.Play(jumpLandSoundName);
	}
	public virtual void PlayScareSound() {
		if(enabled)
			AudioToolKit.AudioController.Play(jumpscareSoundName);
	}
	//Painting
	public virtual void PlayFastBrushStrokeSound() {
		if(enabled)
			AudioToolKit.AudioController.Play(fastBrushStrokeSoundName);
	}
	public virtual void PlayWideBrushStrokeSound() {
		if(enabled)
			AudioToolKit.AudioController.Play(wideBrushStrokeSoundName);
	}
	//Drinking
	public virtual void PlayDrinkLayObject() {
		if(enabled)
			AudioToolKit.AudioController.Play(drinkLayObjectSoundName);
	}
	public virtual void PlayDrinkLiftObject(){
		if(enabled)
			AudioToolKit.AudioController.Play(drinkLiftObjectSoundName);
	}
	public virtual void PlayDrinkBeginSound() {
		if(enabled)
			AudioToolKit.AudioController.Play(drinkBeginSoundName);
	}
	public virtual void PlayCoffeePourSound() {
		if(enabled)
			AudioToolKit.AudioController.Play(coffeePourSoundName);
	}
	//Pushback maze - stand to lean
	public virtual void PlayStandToLeanSound() {
		if(enabled)
			AudioToolKit.AudioController.Play(standToLeanSoundName);
	}
	public virtual void PlayLeanToStandSound() {
		if(enabled)
			AudioToolKit.AudioController.Play(leanToStandSoundName);
	}
	//FOOOOOTSTEEEEPS
	public virtual void PlayFootstepSound() {
		// The name is the prefix followed by the floor's sound name, so a floor named "Stone"
		// gives "FootstepStone". The volume comes from the same floor lookup, and the two trailing
		// arguments are passed as zero.
		if(enabled)
			AudioToolKit.AudioController.Play(footstepSoundNameGenericPrefix+AgeManager.CurrentFloorTypeSoundName(), AgeManager.CurrentFloorTypeSoundVolume(), 0f, 0f);
	}
	//NyooOOooOOOoooOOOoooooM
	public virtual void PlayRunFootstepSound() {
		// The run suffix goes after the floor name, so the same "Stone" floor gives
		// "FootstepStoneRun". The volume is the same floor-based value used for walking.
		if(enabled)
			AudioToolKit.AudioController.Play(footstepSoundNameGenericPrefix+AgeManager.CurrentFloorTypeSoundName()+footstepRunSoundNameGenericSuffix, AgeManager.CurrentFloorTypeSoundVolume(), 0f, 0f);
	}
	//Desert temple
	public virtual void PlayRockSculptSound() {
		AudioToolKit.AudioController.Play(rockSculptSoundName);
	}

	//dormroom
	public virtual void PlaySculptSound() {
		// Plays the same configured name as PlayRockSculptSound.
		AudioToolKit.AudioController.Play(rockSculptSoundName);
	}
	public virtual void PlaySitDownSound() {
		AudioToolKit.AudioController.Play(sitDownSoundName);
	}
	public virtual void PlayStandUpSound() {
		AudioToolKit.AudioController.Play(standUpSoundName);
	}
}
