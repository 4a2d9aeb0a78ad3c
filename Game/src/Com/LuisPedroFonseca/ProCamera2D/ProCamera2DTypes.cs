/*
 * Shared enums, structs and interfaces for the ProCamera2D camera package, plus a door direction
 * enum for its top-down shooter example. The six hook interfaces each pair one method taking the
 * frame's deltaTime with an integer order property. Four of them receive an original position,
 * size or delta and return a value to use in its place, and the other two return nothing.
 */
using UnityEngine;

namespace Com.LuisPedroFonseca.ProCamera2D
{
	public enum AutoScaleMode
	{
		None  = 0,
		Floor = 1,
		Ceil  = 2,
		Round = 3
	}

	[System.Serializable]
	public struct ConstantShakeLayer
	{
		/// <summary>
		/// Frequency holds a range in its two components, each limited by the slider to 0.001
		/// through 10.
		/// </summary>
		[MinMaxSlider(0.001f, 10f)]
		public Vector2 Frequency;
		/// <summary>
		/// Each axis has its own amplitude, limited in the Inspector to 0 through 100.
		/// </summary>
		[Range(0f, 100f)]
		public float AmplitudeHorizontal;
		[Range(0f, 100f)]
		public float AmplitudeVertical;
		[Range(0f, 100f)]
		public float AmplitudeDepth;
	}

	public enum EaseType
	{
		EaseInOut = 0,
		EaseOut   = 1,
		EaseIn    = 2,
		Linear    = 3
	}

	public enum FollowMode
	{
		BothAxis       = 0,
		HorizontalAxis = 1,
		VerticalAxis   = 2
	}

	public interface IPositionDeltaChanger
	{
		/// <summary>
		/// Receives the delta computed so far and returns the delta to use instead, so returning
		/// originalDelta leaves movement unchanged.
		/// </summary>
		Vector3 AdjustDelta(float deltaTime, Vector3 originalDelta);
		int PDCOrder { get; set; }
	}

	public interface IPositionOverrider
	{
		Vector3 OverridePosition(float deltaTime, Vector3 originalPosition);
		int POOrder { get; set; }
	}

	public interface IPostMover
	{
		void PostMove(float deltaTime);
		int PMOrder { get; set; }
	}

	public interface IPreMover
	{
		void PreMove(float deltaTime);
		int PrMOrder { get; set; }
	}

	public interface ISizeDeltaChanger
	{
		float AdjustSize(float deltaTime, float originalDelta);
		int SDCOrder { get; set; }
	}

	public interface ISizeOverrider
	{
		float OverrideSize(float deltaTime, float originalSize);
		int SOOrder { get; set; }
	}

	public enum MovementAxis
	{
		XY = 0,
		XZ = 1,
		YZ = 2
	}

	public struct RaycastOrigins
	{
		public Vector3 TopRight;
		public Vector3 TopLeft;
		public Vector3 BottomRight;
		public Vector3 BottomLeft;
	}

	public enum TransitionFXDirection
	{
		Horizontal = 0,
		Vertical   = 1
	}

	public enum TransitionFXSide
	{
		Left  = 0,
		Right = 1,
		Up    = 2,
		Down  = 3
	}

	public enum TransitionsFXShaders
	{
		Fade     = 0,
		Circle   = 1,
		Shutters = 2,
		Wipe     = 3,
		Blinds   = 4,
		Texture  = 5
	}

	public enum TriggerRailsMode
	{
		Disable = 0,
		Enable  = 1
	}

	public enum TriggerShape
	{
		CIRCLE    = 0,
		RECTANGLE = 1
	}

	public enum UpdateType
	{
		LateUpdate   = 0,
		FixedUpdate  = 1,
		ManualUpdate = 2
	}
}

namespace Com.LuisPedroFonseca.ProCamera2D.TopDownShooter
{
	public enum DoorDirection
	{
		Left  = 0,
		Right = 1,
		Up    = 2,
		Down  = 3
	}
}
