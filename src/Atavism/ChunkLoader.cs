/*
 * Keeps a chunk size and an inspector-editable list of building entries. Load only logs the
 * entry's planet at error level.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Atavism
{
	public class ChunkLoader : MonoBehaviour
	{
		[System.Serializable]
		public class Building
		{
			public int index;
			public string planet;
			public string terrain;
			public Material janusMaterial;
		}

		public int chunkSize;
		public List<Building> buildings = new List<Building>();

		public void Load(Building building)
		{
			Debug.LogError($"ChunkLoader.Load: {building.planet}");
		}
	}
}
