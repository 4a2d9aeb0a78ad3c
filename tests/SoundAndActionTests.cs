/*
 * Drives SpineSoundEvents and the on-use action components on a scene emptied by SceneFixture,
 * then checks which sounds the AudioController plays and what state the components change.
 * SoundEventTests fills each sound-name field with its own field name, invokes every Play method
 * by reflection and compares the sorted ids of the resulting AudioObjects. ActionTests calls OnUse
 * directly and advances frames where a delay matters.
 */
using System.Linq;
using AudioToolKit;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using UnityEngine;
using Xunit;

public class SoundEventTests : SceneFixture
{
    readonly SpineSoundEvents events;

    public SoundEventTests()
    {
        var floor = new GameObject("Age").AddComponent<AgeManager>();
        // Footsteps read the floor sound from the AgeManager in the scene, giving ids such as
        // FootstepGrass and FootstepGrassRun at its volume.
        floor.currentFloorTypeSoundName = "Grass";
        floor.currentFloorTypeSoundVolume = 0.4f;
        events = new GameObject("Spine").AddComponent<SpineSoundEvents>();
        // Each field ending in SoundName holds its own name, so every played id points back to the
        // field that chose it.
        foreach (var field in typeof(SpineSoundEvents).GetFields().Where(f => f.Name.EndsWith("SoundName")))
            field.SetValue(events, field.Name);
    }

    static string[] PlayAll(SpineSoundEvents events)
    {
        // Every public Play method is called without arguments, and the result is the sorted ids
        // of all AudioObjects now in the scene.
        foreach (var method in typeof(SpineSoundEvents).GetMethods().Where(m => m.Name.StartsWith("Play")))
            method.Invoke(events, null);
        return Object.FindObjectsOfType(typeof(AudioObject)).Cast<AudioObject>().Select(a => a.audioID).OrderBy(id => id).ToArray();
    }

    [Fact]
    public void EveryPlayMethodPlaysItsNamedSoundAndFootstepsFollowTheFloor()
    {
        var played = PlayAll(events);

        var names = typeof(SpineSoundEvents).GetFields().Where(f => f.Name.EndsWith("SoundName")).Select(f => f.Name);
        // rockSculptSoundName is appended once more because that sound plays twice; the two
        // footstep ids come from the floor name.
        var expected = names.Append("rockSculptSoundName").Append("FootstepGrass").Append("FootstepGrassRun").OrderBy(id => id);
        Assert.Equal(expected, played);
        Assert.Equal(0.4f, AudioController.GetPlayingAudioObjects("FootstepGrassRun").Single().volume);
    }

    [Fact]
    public void ADisabledComponentPlaysOnlyItsLastFourSounds()
    {
        // Even disabled, the component still plays some sounds, as the assertion below lists.
        events.enabled = false;

        var played = PlayAll(events);

        Assert.Equal(new[] { "rockSculptSoundName", "rockSculptSoundName", "sitDownSoundName", "standUpSoundName" }, played);
    }
}

public class ActionTests : SceneFixture
{
    [Fact]
    public void ForceRemovePlayerControlStopsTheMainCharacter()
    {
        var player = new GameObject("Player");
        var character = player.AddComponent<Character>();
        var controller = player.AddComponent<CorgiController>();
        var main = player.AddComponent<MainCharacter>();
        Assert.True(main.CanMove);

        // OnUse acts on the transform it is given: the MainCharacter can no longer move, and its
        // Character and CorgiController are disabled.
        new GameObject("Trap").AddComponent<ActionForceRemovePlayerControl>().OnUse(player.transform);

        Assert.False(main.CanMove);
        Assert.False(character.enabled);
        Assert.False(controller.enabled);
    }

    [Fact]
    public void LegacyPlaySoundPlaysItsClipAtOnceOrAfterItsDelayAndStopsOnDestroyWhenAsked()
    {
        var clip = new AudioClip();
        var go = new GameObject("Radio");
        var own = go.AddComponent<AudioSource>();
        var action = go.AddComponent<OnUsePlaySoundLEGACY>();
        action.audioClip = clip;
        action.loop = true;

        // Without an override the action plays at once on its own AudioSource, copying the clip
        // and the loop flag.
        action.OnUse(null);
        Assert.True(own.isPlaying);
        Assert.Same(clip, own.clip);
        Assert.True(own.loop);

        var other = new GameObject("Speaker").AddComponent<AudioSource>();
        var delayed = new GameObject("Delayed").AddComponent<OnUsePlaySoundLEGACY>();
        delayed.overrideAudioSource = other;
        delayed.playDelay = 0.5f;
        delayed.stopPlayingOnDestroy = true;
        delayed.OnUse(null);
        // Frames are 0.02 s, so 20 frames are 0.4 s, short of the 0.5 s delay, and 6 more reach
        // 0.52 s. Loop stays false because it was never set.
        Frames(20);
        Assert.False(other.isPlaying);
        Assert.False(other.loop);
        Frames(6);
        Assert.True(other.isPlaying);

        // Only the action with stopPlayingOnDestroy stops its source when destroyed; the looping
        // own source keeps playing.
        Object.Destroy(delayed);
        Object.Destroy(action);
        Assert.False(other.isPlaying);
        Assert.True(own.isPlaying);
    }

    [Fact]
    public void SetAgeSwitchAvailabilitySetsItOnThePersistentAgeManager()
    {
        var action = new GameObject("Gate").AddComponent<OnUseSetAgeSwitchAvailability>();
        action.ageSwitchAvailability = true;

        action.OnUse(null);

        // OnUse writes to the persistent AgeManager singleton, which is the only one in the
        // emptied scene, and a second call sets the flag back.
        var age = PersistentSingleton<AgeManager>.Instance;
        Assert.True(age.canSwitchAge);
        Assert.Single(Object.FindObjectsOfType(typeof(AgeManager)));
        action.ageSwitchAvailability = false;
        action.OnUse(null);
        Assert.False(age.canSwitchAge);
    }

    [Fact]
    public void PlaySoundActionKeepsItsSoundsSoThatStopSoundStopsThemAll()
    {
        var action = new GameObject("Bell").AddComponent<ActionPlaySound>();
        action.audioID = "Chime";

        action.OnUse(null);
        action.OnUse(null);
        // Each OnUse keeps its AudioObject, so StopSound with null stops both kept sounds and
        // returns them. An empty audioID plays nothing and adds nothing.
        Assert.Equal(2, action.playingSounds.Count);
        Assert.Equal(2, AudioController.GetPlayingAudioObjects("Chime").Count);

        Assert.Equal(2, action.StopSound((AudioObject)null).Count);
        Assert.Empty(AudioController.GetPlayingAudioObjects("Chime"));

        action.audioID = "";
        action.OnUse(null);
        Assert.Equal(2, action.playingSounds.Count);
    }
}
