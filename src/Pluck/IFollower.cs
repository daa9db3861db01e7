/*
 * Declares one call that sets the Transform to follow; isStatic defaults to false.
 */
using UnityEngine;

namespace Pluck
{
	internal interface IFollower
	{
		void SetFollowTransform(Transform o, bool isStatic = false);
	}
}
