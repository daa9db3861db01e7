/*
 * Two spline sampling modes, with Discrete (0) as the default.
 */
using UnityEngine;

namespace Rowlan.Genesis.Integrations
{
	public enum Sampling
	{
		[Tooltip("Discrete spline points")]
		Discrete,
		[Tooltip("Interpolate along the total spline curve")]
		Interpolate,
	}
}
