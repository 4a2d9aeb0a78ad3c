using UnityEngine;

/// <summary>
/// Marks the global game managers object.
/// </summary>
public class ZENDATRAGameManager : MonoBehaviour
{
}
