using System.Collections;
using System;
using System.Reflection;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using PixelCrushers.DialogueSystem;
using UnityEngine.SceneManagement;
using TMPro;
using AudioToolKit;

public static class ZENDATRAUtils {
    
    private static GlobalGameSettings globalGameSettings = null;

    public static bool ExistsInSceneOrError<T>()
    {
        if (UnityEngine.Object.FindObjectOfType(typeof(T)) != null)
        {
            return true;
        } else
        {
            ZENDATRALog.Error("Couldn't find a " + typeof(T) + " in the scene. Add it, save the scene and reload it");
            return false;
        }
    }

    public static bool ExistsInScene<T>()
    {
        if (UnityEngine.Object.FindObjectOfType(typeof(T)) != null)
        {
            return true;
        } 
        return false;
    }

    
    public static bool IsEmpty(this Condition condition)
    {
        return condition.acceptedGameObjects.Length == 0 && condition.acceptedTags.Length == 0 && condition.luaConditions.Length == 0 && condition.questConditions.Length == 0;
    }

    public static T GetComponentInChildrenAndParent<T>(this Transform tr) where T : Component {
        T component = tr.GetComponentInChildren<T>();

        if (component == null) {
            component = tr.GetComponentInParent<T>();
        }

        return component;
    }

    public static T GetComponentInChildrenAndParent<T>(this Behaviour mb) where T : Component {
        return (mb.transform.GetComponentInChildrenAndParent<T>());
    }

    public static T GetComponentInParentAndChildren<T>(this Transform tr) where T : Component {
        T component = tr.GetComponentInParent<T>();

        if (component == null) {
            component = tr.GetComponentInChildren<T>();
        }

        return component;
    }

    public static T GetComponentInParentAndChildren<T>(this Behaviour mb) where T : Component {
        return (mb.transform.GetComponentInParentAndChildren<T>());
    }

    public static bool IsPlayerControlled(this Character character)
    {
       return character.CharacterType == Character.CharacterTypes.Player ? true : false;
    }

    public static bool IsAIControlled(this Character character)
    {
        return character.CharacterType == Character.CharacterTypes.AI ? true : false;
    }

    public static bool IsPlayerControlled(this GameObject obj)
    {
        Character character = obj.GetComponentInChildren<Character>();
        if (character == null) return false;
        return character.IsPlayerControlled();
    }

    public static bool IsAIControlled(this GameObject obj)
    {
		Character character = obj.GetComponentInChildren<Character>();
        if (character == null) return false;
        return character.IsAIControlled();
    }

    public static bool SetCorgiCharacterCanMove(this GameObject obj, bool value)
    {
        obj.SetCorgiComponents(value);
        return value;
    }
    
    public static Character GetCharacter(this GameObject obj) {
        if (obj.GetComponentInChildren<Character>() == null) {
            ZENDATRALog.Warning("GetCharacter is null on {0}!", obj);
        }

        return obj.GetComponentInChildren<Character>();
    }

    public static Character GetCharacter(this MonoBehaviour mono) {
        return mono.gameObject.GetComponentInChildren<Character>();
    }
    
    static void SetCorgiComponents(this GameObject obj, bool value)
    {
        ZENDATRALog.Warning("{0}: Setting Corgi Move components to {1}", obj.name, value);
        obj.GetComponentInChildren<CorgiController>().enabled = value;
        obj.GetComponentInChildren<Character>().enabled = value;
    }


    public static void SetLocalizedTextField(this TextMeshProUGUI textComponent, string textLoc)
    {
        LocalizeUIText text = textComponent.GetComponent<LocalizeUIText>();
        text.UpdateFieldName(textLoc);
        text.LocalizeText();
    }

    public static void SetAsDirty(this UnityEngine.Object obj)
    {
        #if (UNITY_EDITOR)
        UnityEditor.EditorUtility.SetDirty(obj);
        #endif
    }

    public static Ages GetAgeFromString(string ageString) {
        switch (ageString) {
            case "Bourbon":
                return Ages.Bourbon;
            case "Egypt":
                return Ages.Egypt;
            case "Pompeii":
                return Ages.Pompeii;
            default:
                return Ages.Present;
        }
    }

    public static string GetLocalizedStringFormat(string localizedFormatStringRef, params object[] args) {
        LocalizationTable table = GlobalGameSettings.Instance.globalLocalizedTextTable;
        return string.Format(table[localizedFormatStringRef], args);
    }
    
    public static T GetCopyOf<T>(this Component comp, T other) where T : Component
     {
        Type type = comp.GetType();
        if (type != other.GetType()) return null;  
        BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly;
        PropertyInfo[] pinfos = type.GetProperties(flags);
        foreach (var pinfo in pinfos)
         {
            if (pinfo.CanWrite)
             {
                try {
                    pinfo.SetValue(comp, pinfo.GetValue(other, null), null);
                }
                catch { } // Some properties throw when set; skip those.
            }
        }
        FieldInfo[] finfos = type.GetFields(flags);
        foreach (var finfo in finfos) {
            finfo.SetValue(comp, finfo.GetValue(other));
        }
        return comp as T;
    }
 
    public static T AddComponent<T>(this GameObject go, T toAdd) where T : Component
     {
        return go.AddComponent<T>().GetCopyOf(toAdd);
    }

    public static T MoveComponent<T>(this T comp, GameObject newParent) where T: Component {
        T component = newParent.AddComponent<T>().GetCopyOf(comp);
        UnityEngine.Object.Destroy(comp);
        return component;
    }

    public static T CopyComponent<T>(this T original, GameObject destination) where T : Component
    {
        System.Type type = original.GetType();
        var dst = destination.AddComponent(type) as T;
        var fields = type.GetFields();
        foreach (var field in fields)
        {
            field.SetValue(dst, field.GetValue(original));
        }
        return dst;
    }

    public static DateTime GetLocalGPSTime(this double seconds) {
        DateTime gpsDateTime1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        return gpsDateTime1970.AddSeconds(seconds).ToLocalTime();
    }

    public static bool IsPrefab(this MonoBehaviour mb) {

        Scene scene = mb.gameObject.scene;
        if (scene.name == null) {
            return true;
        }
        return false;
    }

    public static bool IsPrefab(this GameObject go) {
        Scene scene = go.scene;
        if (scene.name == null) {
            return true;
        }
        return false;
    }

    public static void PlayOverrideAnimation(this GameObject obj, string animationName, float animationExitTime, int overrideLayerIndex = 1)
    {
        var cHelper = OverrideAnimationCoroutineHelper.AddHelperTo(obj, animationName, animationExitTime, "PlayOverrideAnimationCoroutine", overrideLayerIndex);
        cHelper.StartCoroutine(ZENDATRAUtils.PlayOverrideAnimationCoroutine(obj, animationName, animationExitTime, overrideLayerIndex));
    }

    
    
    public static IEnumerator PlayOverrideAnimationCoroutine(this GameObject obj, string animationName, float animationExitTime, int overrideLayerIndex = 1)
    {
        if (!obj) yield break;

        Animator _animator = obj.GetComponentInChildren<Animator>();
        if (_animator == null) yield break;

        _animator.SetLayerWeight(overrideLayerIndex, 1f);
        _animator.Play(animationName, overrideLayerIndex);


        if (animationExitTime > 0) yield return new WaitForSeconds(animationExitTime);
    }

    public static void StopOverrideAnimation(this GameObject obj, int overrideLayerIndex = 1)
    {
        if (!obj) return;
        
        Animator _animator = obj.GetComponentInChildren<Animator>();
        if (_animator == null) return;

        _animator.SetLayerWeight(overrideLayerIndex, 0f);
    }

    public static bool ShouldInstantiateGlobalGameObjects() {
        bool shouldInstantiate = false;
        int saved = UnityEngine.Object.FindObjectsOfType(typeof(ZENDATRAGameManager)).Length;
        int phantoms = GameObject.FindGameObjectsWithTag("GlobalGameManager").Length;
        int real = phantoms;

        shouldInstantiate = (real < 1);

        if (shouldInstantiate) {
            ZENDATRALog.Log("ShouldInstantiateGGO: {0} Saved: {1} Phantom {2} Real {3}", shouldInstantiate, saved, phantoms, real);
        }
         
        return shouldInstantiate;
    }

    public static void MaybeInstantiateGlobalGameObjects(ref GameObject[] objs) {
        if (ShouldInstantiateGlobalGameObjects()) {
            objs = InstantiateGlobalGameObjects();
        }
    }

    public static GameObject[] InstantiateGlobalGameObjects(bool destroyTemporary = false) {
        GlobalGameSettings gameSettings = GlobalGameSettings.Instance;
        GameObject[] objs = new GameObject[3];
        
        ZENDATRALog.Warning("INSTANTIATING GLOBAL GAME OBJECTS!");

        if (destroyTemporary) {
            DestroyGlobalGameObjects();
        }
        objs[0] = GameObject.Instantiate(gameSettings.globalGameManagers);
        objs[1] = GameObject.Instantiate(gameSettings.globalCamera);
        objs[2] = GameObject.Instantiate(gameSettings.globalUICamera);

        return objs;
    }
    
    public static void DestroyGlobalGameObjects() {
        GameObject[] gameObjects = GameObject.FindGameObjectsWithTag("GlobalGameManager");
        foreach (GameObject go in gameObjects) {
            if (go.hideFlags == HideFlags.DontSave) {
                GameObject.Destroy(go);
            }
        }
    }



    public static AudioObject PlaySound(this MonoBehaviour behaviour, string audioID, float delay = 0f, float startTime = 0f, float volume = 1f, Transform parentObject = null, Transform playPosition = null)
    {
        if (string.IsNullOrEmpty(audioID)) return null;

        AudioObject myAudioObject = AudioController.Play
        (
            audioID, (playPosition) ? playPosition.position : behaviour.transform.position, 
            (parentObject) ? parentObject : AudioController.Instance.gameObject.transform, volume: volume, 
            delay: delay, startTime: startTime
        );
        return myAudioObject;
    }

    public static AudioObject PlaySoundPos(this MonoBehaviour behaviour, string audioID, Vector3 playPosition, float delay = 0f, float startTime = 0f, float volume = 1f, Transform parentObject = null)
    {
        if (string.IsNullOrEmpty(audioID)) return null;
        
        AudioObject myAudioObject = AudioController.Play
        (
            audioID, playPosition, 
            (parentObject) ? parentObject : AudioController.Instance.gameObject.transform, volume: volume, 
            delay: delay, startTime: startTime
        );
        return myAudioObject;
    }

    public static List<AudioObject> StopSound(this MonoBehaviour behaviour, AudioObject audioObject, float fadeOutLength = 0f, float startToFadeTime = 0f, bool includePausedAudio = true)
    {
        ActionPlaySound actionPlaySound = behaviour as ActionPlaySound;
        List<AudioObject> stopped = new List<AudioObject>();

        if (actionPlaySound != null)
        {
            foreach (AudioObject myAudioObject in actionPlaySound.playingSounds)
            {
                if (includePausedAudio || !myAudioObject.IsPaused(true))
                {
                    myAudioObject.Stop(fadeOutLength, startToFadeTime);
                    stopped.Add(myAudioObject);
                }
            }
        }
        else
        {
            if (includePausedAudio || !audioObject.IsPaused(true))
            {
                audioObject.Stop(fadeOutLength, startToFadeTime);
                stopped.Add(audioObject);
            }
        }
        return stopped;
    }
    
    public static List<AudioObject> StopSound(this MonoBehaviour behaviour, string audioID, float fadeOutLength = 0f, float startToFadeTime = 0f, bool includePausedAudio = true)
    {
        List<AudioObject> playingAudioObjects = AudioController.GetPlayingAudioObjects(audioID, includePausedAudio);

        foreach (AudioObject targetAudioObject in playingAudioObjects) {
            targetAudioObject.Stop(fadeOutLength, startToFadeTime);
        }

        return playingAudioObjects;
    }

    public static AudioObject PlaySound(this GameObject gameObject, string audioID, float delay = 0f, float startTime = 0f, float volume = 1f, Transform parentObject = null, Transform playPosition = null)
    {
        if (string.IsNullOrEmpty(audioID)) return null;
        
        AudioToolKit.AudioObject myAudioObject = AudioToolKit.AudioController.Play
        (
            audioID, (playPosition) ? playPosition.position : gameObject.transform.position,
            (parentObject) ? parentObject : AudioController.Instance.gameObject.transform, volume: volume, 
            delay: delay, startTime: startTime
        );
        return myAudioObject;
    }

    public static List<AudioObject> StopSound(this GameObject gameObject, string audioID, float fadeOutLength = 0f, float startToFadeTime = 0f, bool includePausedAudio = true)
    {
        List<AudioObject> playingAudioObjects = AudioController.GetPlayingAudioObjects(audioID, includePausedAudio);

        foreach (AudioObject targetAudioObject in playingAudioObjects) {
            targetAudioObject.Stop(fadeOutLength, startToFadeTime);
        }

        return playingAudioObjects;
    }
    
    public static List<AudioObject> StopSound(string audioID, float fadeOutLength = 0f, float startToFadeTime = 0f, bool includePausedAudio = true)
    {
        List<AudioObject> playingAudioObjects = AudioController.GetPlayingAudioObjects(audioID, includePausedAudio);

        foreach (AudioObject targetAudioObject in playingAudioObjects) {
            targetAudioObject.Stop(fadeOutLength, startToFadeTime);
        }

        return playingAudioObjects;
    }

    public static AudioObject StopSound(AudioObject audioObject, float fadeOutLength = 0f, float startToFadeTime = 0f, bool includePausedAudio = true)
    {
        if (includePausedAudio || !audioObject.IsPaused(true)) {
            audioObject.Stop(fadeOutLength, startToFadeTime);
        }

        return audioObject;
    }
    
}
