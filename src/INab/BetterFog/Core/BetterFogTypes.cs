/*
 * Declares fog options and an interface for creating, loading and fetching a gradient texture.
 */
using UnityEngine;

namespace INab.BetterFog.Core
{
	/// <summary>
	/// Values start at 1, so a value that was never set is 0 and names no member.
	/// </summary>
	public enum HeightFogType
	{
		Exponential = 1,
		ExponentialSquared = 2,
	}

	public enum NoiseAffect { HeightOnly, DistanceOnly, Both }
}

namespace INab.BetterFog.Runtime
{
	public interface IGradientTextureForEditor
	{
		void CreateTexture();
		Texture2D GetTexture();
		void LoadExisitingTexture();
	}
}
