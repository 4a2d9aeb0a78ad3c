using MoreMountains.CorgiEngine;
using UnityEngine;

/// <summary>
/// The player's character: its input and whether it drives or may move.
/// </summary>
public class MainCharacter : MonoBehaviour
{
	public InputManager PlayerInputManager;
	public bool isDriving;

	/// <summary>
	/// Reading says whether its Character is enabled; setting turns its Corgi movement on or off.
	/// </summary>
	public bool CanMove
	{
		get { return GetComponentInChildren<Character>().enabled; }
		set { gameObject.SetCorgiCharacterCanMove(value); }
	}
}
