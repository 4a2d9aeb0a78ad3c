/*
 * Enums, interfaces and a struct for TextMesh Pro: caret side, distance-field job status, masking
 * modes and offset units, text elements rebuilt on a canvas update, tween values with a duration
 * and time-scale setting, and a paired regular and italic font asset.
 */
namespace TMPro
{
	public enum CaretPosition
	{
		None  = 0,
		Left  = 1,
		Right = 2
	}

	public enum Compute_DistanceTransform_EventTypes
	{
		Processing = 0,
		Completed  = 1
	}

	public interface ITextElement
	{
		UnityEngine.Material sharedMaterial { get; }
		void Rebuild(UnityEngine.UI.CanvasUpdate update);
		int GetInstanceID();
	}

	internal interface ITweenValue
	{
		void TweenValue(float floatPercentage);
		bool ignoreTimeScale { get; }
		float duration { get; }
		bool ValidTarget();
	}

	public enum MaskingOffsetMode
	{
		Percentage = 0,
		Pixel      = 1
	}

	public enum MaskingTypes
	{
		MaskOff  = 0,
		MaskHard = 1,
		MaskSoft = 2
	}

	[System.Serializable]
	public struct TMP_FontWeights
	{
		public TMP_FontAsset regularTypeface;
		public TMP_FontAsset italicTypeface;
	}
}
