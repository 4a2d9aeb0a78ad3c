using UnityEngine;

/// <summary>
/// Starts each test of the gameplay scripts on an empty scene in edit mode, as loading an empty
/// scene would.
/// </summary>
public abstract class SceneFixture
{
    protected SceneFixture()
    {
        Host.ExitPlayMode();
        foreach (GameObject go in Object.FindObjectsOfType(typeof(GameObject))) Object.DestroyImmediate(go);
    }

    protected static void Frames(int count, float deltaTime = 0.02f)
    {
        for (int i = 0; i < count; i++) Host.Frame(deltaTime);
    }
}
