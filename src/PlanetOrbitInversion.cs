using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the planet the player walks on still: the listed planets, and the player when it is not
/// parented, are shifted so that planet sits at the world origin, and shifted back on revert.
/// </summary>
public class PlanetOrbitInversion : MonoBehaviour, IPlanetOrbitInversion
{
	[SerializeField]
	private List<GameObject> planets = new List<GameObject>();

	private CustomCharacterController _player;
	private Vector3 _offset;

	public List<GameObject> Planets => planets;

	public void SetPlayerReference(CustomCharacterController player)
	{
		_player = player;
		if (player.planet != null)
		{
			SetPlanetAsStationary(player.planet.gameObject);
		}
	}

	public void SetPlanetAsStationary(GameObject planet)
	{
		RevertStationaryPlanet();
		Shift(-planet.transform.position);
	}

	public void RevertStationaryPlanet()
	{
		Shift(-_offset);
	}

	private void Shift(Vector3 offset)
	{
		_offset += offset;
		foreach (var planet in planets)
		{
			planet.transform.position += offset;
		}
		if (_player != null && _player.transform.parent == null)
		{
			_player.transform.position += offset;
		}
	}
}
