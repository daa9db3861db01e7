// Replacement of the SFB audio asset's manager: the named categories of clips it plays from.
using System;
using System.Collections.Generic;
using UnityEngine;

public class SFB_AudioManager : MonoBehaviour
{
	[Serializable]
	public class AudioClipCategory
	{
		public string name;
		public AudioClip[] audioClips;
	}

	public List<AudioClipCategory> audioClips = new List<AudioClipCategory>();
}
