/*
 * Declares the highlight effect's option enums, two small data structs and the delegates its
 * events use.
 */
using System;
using UnityEngine;

namespace HighlightPlus
{
	public enum BlurMethod { Gaussian, Kawase }

	public enum ColorStyle { SingleColor, Gradient }

	public enum ContourStyle { AroundVisibleParts, AroundObjectShape }

	public enum DetectionMethod { Stencil, RayCast }

	public enum GlowBlendMode { Additive, AlphaBlending }

	public enum GlowDitheringStyle { Pattern, Noise }

	/// <summary>
	/// The default has offset and alpha at 0 and a Color of all zeros, which is transparent black.
	/// </summary>
	[Serializable]
	public struct GlowPassData
	{
		public float offset;
		public float alpha;
		public Color color;
	}

	public enum HitFxMode { Overlay, InnerGlow, LocalHit }

	/// <summary>
	/// The explicit values 0 and 10 fix the stored numbers, so reordering does not change them. A
	/// cast of 1 names no member.
	/// </summary>
	public enum IconAnimationOption
	{
		None = 0,
		VerticalBounce = 10,
	}

	public enum InnerGlowBlendMode { Additive, AlphaBlending }

	public enum MaskMode { Stencil, IgnoreMask, StencilAndCutout }

	/// <summary>
	/// Pairs a renderer with its submesh count. The default has a null renderer and a count of 0.
	/// </summary>
	public struct MeshData
	{
		public Renderer renderer;
		public int subMeshCount;
	}

	public enum NormalsOption { Smooth, PreserveOriginal, Reorient }

	public enum OccluderMode { BlocksSeeThrough, TriggersSeeThrough }

	/// <summary>
	/// The ref parameters let a handler change center, rotation and scale in place. t is passed by
	/// value.
	/// </summary>
	public delegate void OnAnimateEvent(ref Vector3 center, ref Quaternion rotation, ref Vector3 scale, float t);
	public delegate bool OnObjectHighlightEvent(GameObject obj);
	public delegate bool OnObjectHighlightStateEvent(GameObject obj, bool state);
	public delegate bool OnObjectSelectionEvent(GameObject obj);
	public delegate bool OnRendererHighlightEvent(Renderer renderer);

	public enum OutlineEdgeMode { Exterior, Any }

	/// <summary>
	/// Like IconAnimationOption, the values are explicit (0 and 10) rather than taken from
	/// position.
	/// </summary>
	public enum OverlayMode
	{
		WhenHighlighted = 0,
		Always = 10,
	}

	/// <summary>
	/// Order does not rise with quality: Highest is 2 and Medium is 3, so comparing values as
	/// numbers does not rank quality.
	/// </summary>
	public enum QualityLevel { Fastest, High, Highest, Medium }

	public enum RayCastSource { MousePosition, CameraDirection }

	public enum SeeThroughMode { WhenHighlighted, AlwaysWhenOccluded, Never }

	public enum SeeThroughSortingMode { Default, SortByMaterialsRenderQueue, SortByMaterialsRenderQueueInverted }

	public enum TargetOptions
	{
		Children,
		OnlyThisObject,
		RootToChildren,
		LayerInScene,
		LayerInChildren,
		Scripting,
	}

	public enum TextureUVSpace { Triplanar, ObjectSpace, ScreenSpace }

	public enum TriggerMode { ColliderEventsOnlyOnThisObject, RaycastOnThisObjectAndChildren, Volume }

	public enum Visibility { Normal, AlwaysOnTop, OnlyWhenOccluded }
}
