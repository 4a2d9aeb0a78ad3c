// Stand-in for the MoreMountains 2D platformer engine: the character, its controller, its input
// and its horizontal movement ability, holding the data that the scripts read and set.
using UnityEngine;

namespace MoreMountains.CorgiEngine
{
    public class Character : MonoBehaviour
    {
        public enum CharacterTypes { Player, AI }

        public enum FacingDirections { Left, Right }

        public CharacterTypes CharacterType = CharacterTypes.AI;
    }

    public class CorgiController : MonoBehaviour { }

    public class InputManager : MonoBehaviour
    {
        /// <summary>Set by the input device (here, the host).</summary>
        public Vector2 PrimaryMovement { get; set; }
    }

    public class CheckPoint : MonoBehaviour { }

    public class CharacterHorizontalMovement : MonoBehaviour
    {
        public float MovementSpeed;
    }
}
