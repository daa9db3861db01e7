// Replacement of the Space Graphics Toolkit terrain components that the scripts name: the planet,
// whose Observer is the transform it renders around, and a terrain object on it.
using UnityEngine;

namespace SpaceGraphicsToolkit
{
	public class SgtTerrainPlanet : MonoBehaviour
	{
		public Transform Observer;
	}

	public class SgtTerrainObject : MonoBehaviour
	{
	}
}
