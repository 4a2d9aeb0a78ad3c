/*
 * Covers the ZENDATRAUtils helpers on an emptied scene: scene and component searches, player and
 * AI checks, Corgi movement toggling, localized text, age parsing and GPS time. It also covers
 * component copying and moving, prefab detection, override animations, global game objects, and
 * sound playback and stopping. Tests build small GameObject hierarchies, call the helpers and read
 * back engine state, captured logs and AudioController state. The shared global localization entry
 * is removed again in a finally block.
 */
using System;
using System.Linq;
using AudioToolKit;
using MoreMountains.CorgiEngine;
using PixelCrushers.DialogueSystem;
using TMPro;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class UtilsTests : SceneFixture
{
    [Fact]
    public void SceneChecksAndComponentSearchesBothWays()
    {
        // The OrError variant logs when nothing is found, while ExistsInScene returns false
        // silently.
        var (_, errors) = Log.Capture(() => Assert.False(ZENDATRAUtils.ExistsInSceneOrError<MainCharacter>()));
        Assert.Contains("Couldn't find a MainCharacter", errors);
        Assert.False(ZENDATRAUtils.ExistsInScene<MainCharacter>());

        var root = new GameObject("Root");
        var rootAnimator = root.AddComponent<Animator>();
        var middle = new GameObject("Middle");
        middle.transform.parent = root.transform;
        var behaviour = middle.AddComponent<MainCharacter>();
        var leaf = new GameObject("Leaf");
        leaf.transform.parent = middle.transform;
        var leafAnimator = leaf.AddComponent<Animator>();

        Assert.True(ZENDATRAUtils.ExistsInSceneOrError<MainCharacter>());
        // ChildrenAndParent searches downward first and finds the leaf animator; ParentAndChildren
        // searches upward first and finds the root one.
        Assert.Same(leafAnimator, behaviour.GetComponentInChildrenAndParent<Animator>());
        Assert.Same(rootAnimator, behaviour.GetComponentInParentAndChildren<Animator>());
        Object.Destroy(rootAnimator);
        // With the root animator destroyed, the upward search falls through to the leaf; a type
        // absent in both directions gives null.
        Assert.Same(leafAnimator, middle.transform.GetComponentInParentAndChildren<Animator>());
        Assert.Null(behaviour.GetComponentInParentAndChildren<Camera>());
    }

    [Fact]
    public void PlayerAndAiChecksGetCharacterAndSetCanMove()
    {
        var player = new GameObject("Player");
        var character = player.AddComponent<Character>();
        character.CharacterType = Character.CharacterTypes.Player;
        var controller = player.AddComponent<CorgiController>();
        var npc = new GameObject("Npc");
        var body = new GameObject("Body");
        body.transform.parent = npc.transform;
        body.AddComponent<Character>().CharacterType = Character.CharacterTypes.AI;
        var prop = new GameObject("Prop");

        // The checks read CharacterType from a Character on the object or, as for Npc, on a child;
        // an object without one is neither player nor AI.
        Assert.True(character.IsPlayerControlled());
        Assert.False(character.IsAIControlled());
        Assert.True(npc.IsAIControlled());
        Assert.False(npc.IsPlayerControlled());
        Assert.False(prop.IsPlayerControlled());
        Assert.False(prop.IsAIControlled());
        Assert.Same(body.GetComponent<Character>(), npc.GetCharacter());
        Assert.Same(character, controller.GetCharacter());
        // A missing Character yields null and a log line naming the object.
        var (output, _) = Log.Capture(() => Assert.Null(prop.GetCharacter()));
        Assert.Contains("GetCharacter is null on Prop", output);

        (output, _) = Log.Capture(() => Assert.False(player.SetCorgiCharacterCanMove(false)));
        // SetCorgiCharacterCanMove logs the object's name and the value, then sets both Character
        // and CorgiController enabled to that value.
        Assert.Contains("Player: Setting Corgi Move components to False", output);
        Assert.False(character.enabled);
        Assert.False(controller.enabled);
        player.SetCorgiCharacterCanMove(true);
        Assert.True(character.enabled && controller.enabled);
    }

    [Fact]
    public void LocalizedTextsAgesAndGpsTime()
    {
        var table = ScriptableObject.CreateInstance<LocalizationTable>();
        table.entries.Add(new LocalizationTable.Entry { key = "Hello", text = "Bonjour" });
        var go = new GameObject("Title");
        var text = go.AddComponent<TextMeshProUGUI>();
        go.AddComponent<LocalizeUIText>().localizedTextTable = table;

        // The text comes from the LocalizeUIText table on the same object, turning the key Hello
        // into Bonjour.
        text.SetLocalizedTextField("Hello");
        Assert.Equal("Bonjour", text.text);

        var global = GlobalGameSettings.Instance.globalLocalizedTextTable;
        var entry = new LocalizationTable.Entry { key = "Score", text = "{0} of {1}" };
        global.entries.Add(entry);
        try
        {
            // Reads the global table from GlobalGameSettings and formats its text, so "{0} of {1}"
            // with 3 and 5 gives "3 of 5".
            Assert.Equal("3 of 5", ZENDATRAUtils.GetLocalizedStringFormat("Score", 3, 5));
        }
        finally
        {
            global.entries.Remove(entry);
        }

        Assert.Equal(Ages.Egypt, ZENDATRAUtils.GetAgeFromString("Egypt"));
        Assert.Equal(Ages.Bourbon, ZENDATRAUtils.GetAgeFromString("Bourbon"));
        Assert.Equal(Ages.Pompeii, ZENDATRAUtils.GetAgeFromString("Pompeii"));
        // Parsing is case sensitive: "egypt" matches no age and falls back to Present.
        Assert.Equal(Ages.Present, ZENDATRAUtils.GetAgeFromString("egypt"));
        // 86430 seconds are one day and 30 seconds after the 1970 epoch; the result is local time,
        // hence the conversion back to UTC.
        Assert.Equal(new DateTime(1970, 1, 2, 0, 0, 30, DateTimeKind.Utc), 86430.0.GetLocalGPSTime().ToUniversalTime());

        Assert.True(new Condition().IsEmpty());
        Assert.False(new Condition { acceptedTags = new[] { "Player" } }.IsEmpty());
    }

    [Fact]
    public void ComponentsAreCopiedAddedMovedAndCopiedByPublicFields()
    {
        var source = new GameObject("Source");
        var age = source.AddComponent<AgeManager>();
        age.canSwitchAge = true;
        age.currentFloorTypeSoundName = "Stone";
        var target = new GameObject("Target");

        // Copying between different component types yields null.
        Assert.Null(source.AddComponent<MainCharacter>().GetCopyOf<Component>(age));
        // Passing a component adds one of the same type to the target and copies its values.
        var copy = target.AddComponent(age);
        Assert.Same(copy, target.GetComponent<AgeManager>());
        Assert.Equal("Stone", copy.currentFloorTypeSoundName);
        Assert.True(copy.canSwitchAge);

        // MoveComponent copies onto the destination and destroys the original, which then compares
        // equal to null.
        var moved = age.MoveComponent(new GameObject("Destination"));
        Assert.Equal("Destination", moved.gameObject.name);
        Assert.Equal("Stone", moved.currentFloorTypeSoundName);
        Assert.True(age == null);
        Assert.Null(source.GetComponent<AgeManager>());

        var sound = source.AddComponent<ActionPlaySound>();
        sound.audioID = "Gong";
        // CopyComponent copies public fields by reference, so both components share one
        // playingSounds list.
        var copied = sound.CopyComponent(target);
        Assert.Equal("Gong", copied.audioID);
        Assert.Same(sound.playingSounds, copied.playingSounds);
        Assert.NotSame(sound, copied);
    }

    [Fact]
    public void PrefabsAreTellableFromSceneObjects()
    {
        var prefab = GlobalGameSettings.Instance.globalGameManagers;

        // The prefab asset from GlobalGameSettings and its components count as prefabs; objects
        // created in the scene don't.
        Assert.True(prefab.IsPrefab());
        Assert.True(prefab.GetComponent<ZENDATRAGameManager>().IsPrefab());
        var sceneObject = new GameObject("Scene");
        Assert.False(sceneObject.IsPrefab());
        Assert.False(sceneObject.AddComponent<MainCharacter>().IsPrefab());
    }

    [Fact]
    public void OverrideAnimationsRaiseTheirLayerAndStopLowersIt()
    {
        var actor = new GameObject("Actor");
        var skin = new GameObject("Skin");
        skin.transform.parent = actor.transform;
        var animator = skin.AddComponent<Animator>();

        // The helper finds the Animator on a child and raises layer 2 to full weight. It keeps the
        // name, exit time, coroutine name and layer on an OverrideAnimationCoroutineHelper added
        // to the actor.
        actor.PlayOverrideAnimation("Wave", 0.5f, 2);

        Assert.Equal(1f, animator.GetLayerWeight(2));
        var helper = actor.GetComponent<OverrideAnimationCoroutineHelper>();
        Assert.Equal(("Wave", 0.5f, "PlayOverrideAnimationCoroutine", 2), (helper.animationName, helper.animationExitTime, helper.coroutineName, helper.overrideLayerIndex));
        // A second call reuses the single helper; without a layer index it raises layer 1.
        actor.PlayOverrideAnimation("Bow", 0f);
        Assert.Single(actor.GetComponents<OverrideAnimationCoroutineHelper>());
        Assert.Equal(1f, animator.GetLayerWeight(1));

        // Stopping lowers only the named layer. On a null GameObject it returns without throwing,
        // and the coroutine on an object without an Animator ends on its first step.
        actor.StopOverrideAnimation(2);
        Assert.Equal(0f, animator.GetLayerWeight(2));
        Assert.Equal(1f, animator.GetLayerWeight(1));
        ((GameObject)null).StopOverrideAnimation();
        Assert.False(new GameObject("Still").PlayOverrideAnimationCoroutine("Wave", 1f).MoveNext());
    }

    [Fact]
    public void GlobalGameObjectsAreInstantiatedOnceAndOnlyTemporaryOnesDestroyed()
    {
        GameObject[] objs = null;
        // With a null array the three global prefabs are instantiated and logged; the first is
        // tagged GlobalGameManager and the camera becomes Camera.main.
        var (output, _) = Log.Capture(() => ZENDATRAUtils.MaybeInstantiateGlobalGameObjects(ref objs));

        Assert.Contains("INSTANTIATING GLOBAL GAME OBJECTS!", output);
        Assert.Equal(new[] { "GlobalGameManagers(Clone)", "GlobalCamera(Clone)", "GlobalUICamera(Clone)" }, objs.Select(o => o.name));
        Assert.Equal("GlobalGameManager", objs[0].tag);
        Assert.NotNull(objs[0].GetComponent<ZENDATRAGameManager>());
        Assert.Same(objs[1].GetComponent<Camera>(), Camera.main);
        Assert.False(ZENDATRAUtils.ShouldInstantiateGlobalGameObjects());
        var kept = objs;
        // Once instantiated, a second call keeps the existing array.
        ZENDATRAUtils.MaybeInstantiateGlobalGameObjects(ref objs);
        Assert.Same(kept, objs);

        objs[0].hideFlags = HideFlags.DontSave;
        var saved = new GameObject("Saved") { tag = "GlobalGameManager" };
        // Only tagged objects flagged DontSave are destroyed, so Saved, tagged but unflagged,
        // survives.
        ZENDATRAUtils.DestroyGlobalGameObjects();
        Assert.True(objs[0] == null);
        Assert.True(saved);

        Log.Capture(() => objs = ZENDATRAUtils.InstantiateGlobalGameObjects());
        objs[0].hideFlags = HideFlags.DontSave;
        // Passing true destroys the DontSave object before instantiating anew, leaving Saved and
        // the new clone as the two tagged objects.
        Log.Capture(() => ZENDATRAUtils.InstantiateGlobalGameObjects(true));
        Assert.True(objs[0] == null);
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("GlobalGameManager").Length);
    }

    [Fact]
    public void SoundsPlayThroughEveryOverloadAndStopWithFades()
    {
        var speaker = new GameObject("Speaker");
        speaker.transform.position = new Vector3(1, 2, 0);
        var behaviour = speaker.AddComponent<MainCharacter>();
        var parent = new GameObject("Parent").transform;
        var spot = new GameObject("Spot").transform;
        spot.position = new Vector3(5, 0, 0);

        // Full overload with delay 0.5, start time 1 and volume 0.3, parented to Parent and placed
        // at Spot, x 5.
        var a = behaviour.PlaySound("A", 0.5f, 1f, 0.3f, parent, spot);
        Assert.Equal(("A", 0.5f, 1f, 0.3f), (a.audioID, a.delay, a.startTime, a.volume));
        Assert.Same(parent, a.transform.parent);
        Assert.Equal(5f, a.transform.position.x);
        // Without a parent or position, the sound hangs under AudioController's transform at the
        // speaker's position, y 2.
        var a2 = behaviour.PlaySound("A");
        Assert.Same(AudioController.Instance.transform, a2.transform.parent);
        Assert.Equal(2f, a2.transform.position.y);
        var b = behaviour.PlaySoundPos("B", new Vector3(7, 0, 0));
        Assert.Equal(7f, b.transform.position.x);
        var c = speaker.PlaySound("C", volume: 0.6f, playPosition: spot);
        Assert.Equal((0.6f, 5f), (c.volume, c.transform.position.x));
        // Null or empty ids play nothing and return null.
        Assert.Null(behaviour.PlaySound(""));
        Assert.Null(behaviour.PlaySoundPos(null, Vector3.zero));
        Assert.Null(speaker.PlaySound(""));

        // At 0.02 s per frame, B is still playing after 25 frames (0.5 s) and gone after 30 (0.6
        // s).
        Assert.Single(behaviour.StopSound(b, 0.5f, 0.1f));
        Frames(25);
        Assert.Single(AudioController.GetPlayingAudioObjects("B"));
        Frames(5);
        Assert.Empty(AudioController.GetPlayingAudioObjects("B"));

        // With a2 paused and includePausedAudio false, stopping "A" by id stops only a, and a2
        // stays among the paused objects. Stopping a2 through the behaviour returns nothing. The
        // static overload returns a2 but destroys it only when paused audio is included.
        a2.Pause();
        Assert.Single(behaviour.StopSound("A", includePausedAudio: false));
        Assert.Single(AudioController.GetPlayingAudioObjects("A", true));
        Assert.Empty(behaviour.StopSound(a2, includePausedAudio: false));
        Assert.Same(a2, ZENDATRAUtils.StopSound(a2, includePausedAudio: false));
        Assert.True(a2);
        Assert.Same(a2, ZENDATRAUtils.StopSound(a2));
        Assert.False(a2);

        Assert.Single(speaker.StopSound("C"));
        speaker.PlaySound("D");
        Assert.Single(ZENDATRAUtils.StopSound("D"));
        // Stopping C through the speaker and D by id leaves no AudioObject in the scene.
        Assert.Empty(Object.FindObjectsOfType(typeof(AudioObject)));
    }
}
