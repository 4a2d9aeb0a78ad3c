/*
 * A MonoBehaviour whose Start method has an empty body.
 */
using UnityEngine;

public class StartDialogue : MonoBehaviour
{
	void Start()
	{}
}
