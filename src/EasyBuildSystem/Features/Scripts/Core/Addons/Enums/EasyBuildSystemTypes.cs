/*
 * Groups the build system's enumerations across several namespaces. It also declares two structs
 * that hold rotation and position components as plain floats so they can be serialized.
 */
using System;

namespace EasyBuildSystem.Features.Scripts.Core.Addons.Enums
{
	/// <summary>
	/// None is 0, so an unset target reads as None.
	/// </summary>
	public enum AddonTarget
	{
		None,
		PieceBehaviour,
		SocketBehaviour,
		BuilderBehaviour,
		BuildManager,
		AreaBehaviour,
		GroupBehaviour,
		StorageBehaviour,
		BuildEvent,
	}
}

namespace EasyBuildSystem.Features.Scripts.Core.Base.Area.Enums
{
	public enum AreaShape { Bounds, Sphere }
}

namespace EasyBuildSystem.Features.Scripts.Core.Base.Builder.Enums
{
	/// <summary>
	/// None is 0, so a new builder value starts with no mode active.
	/// </summary>
	[Serializable]
	public enum BuildMode { None, Placement, Destruction, Edition }

	public enum DetectionType { Vector, Raycast, OverlapSphere }

	public enum MovementType { Normal, Smooth, Grid }

	public enum RayType { FirstPerson, TopDown, ThirdPerson }
}

namespace EasyBuildSystem.Features.Scripts.Core.Base.Condition.Enums
{
	public enum ConditionTarget { None, AreaBehaviour, PieceBehaviour, SocketBehaviour }
}

namespace EasyBuildSystem.Features.Scripts.Core.Base.Manager.Enums
{
	public enum SupportType { AnyCollider, TerrainCollider, VoxelandCollider, SurfaceCollider }
}

namespace EasyBuildSystem.Features.Scripts.Core.Base.Piece.Enums
{
	/// <summary>
	/// Queue is 0, so an unset state reads as Queue, not Placed.
	/// </summary>
	public enum StateType { Queue, Preview, Remove, Edit, Placed }
}

namespace EasyBuildSystem.Features.Scripts.Core.Base.Socket.Enums
{
	public enum OffsetRefererType { ByPiece, ByCategory }

	public enum SocketType { Socket, Attachment }
}

namespace EasyBuildSystem.Features.Scripts.Core.Base.Storage.Enums
{
	public enum StorageType { Desktop, Android }
}

namespace EasyBuildSystem.Runtimes.Internal.Storage.Structs
{
	/// <summary>
	/// The default has all four components at zero, which is not a unit rotation. Identity needs W
	/// set to 1.
	/// </summary>
	[Serializable]
	public struct SerializeQuaternion
	{
		public float X;
		public float Y;
		public float Z;
		public float W;
	}

	[Serializable]
	public struct SerializeVector3
	{
		public float X;
		public float Y;
		public float Z;
	}
}
