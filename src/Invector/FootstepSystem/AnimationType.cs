/*
 * Declares the footstep animation rig type, with Humanoid as the default.
 */
namespace Invector.FootstepSystem
{
	public enum AnimationType { Humanoid, Generic }
}
