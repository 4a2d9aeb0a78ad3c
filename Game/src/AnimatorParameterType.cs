/// <summary>
/// Serializable enum naming the four kinds of Unity Animator parameter.
/// </summary>
[System.Serializable]
public enum AnimatorParameterType
{
	Boolean,
	Float,
	Integer,
	Trigger
}
