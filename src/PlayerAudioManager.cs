using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// A custom AudioManager to work along side the base SFB one
/// </summary>
public class PlayerAudioManager : MonoBehaviour
{
    /// <summary>
    /// Serializable so groups can be edited in the Inspector. name must exactly match an SFB clip
    /// category name for its clips to be applied.
    /// </summary>
    [Serializable]
    public class AudioClipGroup
    {
        public List<string> layerNames; // List of layer names
        public string name;
        public List<AudioClip> audioClips; // List of audio clips
    }

    public LayerMask groundMask;
    public LayerMask waterMask;
    public List<AudioClipGroup> audioClipGroup = new List<AudioClipGroup>();

    SFB_AudioManager sfbAudioManager;
	AudioSource mainAudioSource; // Record AudioSource that we are playing clips on.

    GameObject player;
    string currentLayerName; // Stores the current layer name
	
	SpaceGraphicsToolkit.SgtTerrainPlanet planet;
    bool isPlayerNearWater = false;
    bool isPlayerOnWater = false;

    /// <summary>
    /// We want to assign SFB_AudioManager in Start as it gives enough time for it to be assigned by the base SFB methods.
    /// </summary>
    private void Start()
    {
        sfbAudioManager = GetComponent<SFB_AudioManager>();
    }

	/// <summary>
    /// Change which audioClips to play on specific on scene changes. This is used for planet changes for the Atavism Arcology Planet.
    /// </summary>
	protected void ChangeAudioClips(string clipString, List<AudioClip> newClips)
    {
        // Equals is an exact, case-sensitive match. With duplicate category names, only the first
        // is replaced.
        int index = sfbAudioManager.audioClips.FindIndex(x => x.name.Equals(clipString));

        // -1 means no category has that name, and the existing clips are left as they are.
        if (index != -1)
        {
            // Update the AudioClips for the specified category
            sfbAudioManager.audioClips[index].audioClips = newClips.ToArray();
        }
    }

    /// <summary>
    /// This runs every physics step, but clips are only swapped when the layer under the player
    /// changes.
    /// </summary>
    private void FixedUpdate()
    {
        CheckPlayerOnGroundLayer();
    }

    /// <summary>
    /// A layermask is used to indentify the ground layer. This checks the layer on the ground layer mask that the player currently is on.
    /// This is used to change the footstep AudioClips.
    /// </summary>
    protected void CheckPlayerOnGroundLayer()
    {
        RaycastHit hit;
        // The ray starts at the pivot and reaches 1 unit down. When nothing is hit, such as in
        // mid-air, the previous layer and clips are kept.
        if (Physics.Raycast(transform.position, Vector3.down, out hit, 1f, groundMask)) 
        {
            // If the current layer is not set or has changed
            if (currentLayerName == "" || currentLayerName != LayerMask.LayerToName(hit.collider.gameObject.layer))
            {
                // Get the layer name when the player is on the ground layer
                currentLayerName = LayerMask.LayerToName(hit.collider.gameObject.layer);
                Debug.Log("HERE PLAYER IS ON LAYER: " + currentLayerName);
				
                // The first group that lists the layer wins, so a layer listed in two groups only
                // uses the earlier one. If no group matches, currentLayerName is still updated, so
                // the lookup is not retried until the layer changes.
                AudioClipGroup audioClipGroup2 = audioClipGroup.FirstOrDefault(x => x.layerNames.Contains(currentLayerName));

                if (audioClipGroup2 != null)
                {
                    ChangeAudioClips(audioClipGroup2.name, audioClipGroup2.audioClips);
                }
            }
        }
    }
	
	/// <summary>
    /// Used to fade out main camera audio when the player is in contact with a collider marked "Marker"
    /// </summary>
    protected void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Marker"))
        {
            Debug.Log("HERE FADING OUT MAIN AUDIO");
            // Camera.main is fetched on every trigger, so a replaced main camera is picked up.
            mainAudioSource = Camera.main.gameObject.GetComponent<AudioSource>();
            // Earlier fades are not stopped. A quick enter and exit runs both fades at once, each
            // writing the volume every frame.
            StartCoroutine(FadeInOrOut(mainAudioSource, 3f, false));
        }
    }

    /// <summary>
    /// Used to fade in main camera audio when the player is no longer in contact with a collider marked "Marker"
    /// </summary>
    protected void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Marker"))
        {
            Debug.Log("HERE FADING IN MAIN AUDIO");
			mainAudioSource = Camera.main.gameObject.GetComponent<AudioSource>();
            StartCoroutine(FadeInOrOut(mainAudioSource, 3f, true));
        }
    }

    /// <summary>
    /// A generic fade in or out audio method to fade in or out audio over time.
    /// </summary>
    IEnumerator FadeInOrOut(AudioSource audioSource, float duration, bool isFadeIn)
    {
        // A fade-in always goes from 0 to 1 and ignores the source's earlier volume. A fade-out
        // starts from the current volume: 0.6 over 3 s gives 0.3 at 1.5 s.
        float startVolume = isFadeIn ? 0f : audioSource.volume;
        float endVolume = isFadeIn ? 1f : 0f;

        // This uses scaled delta time, so at timeScale 0 the fade never advances.
        for (float t = 0; t < duration; t += Time.deltaTime)
        {
            audioSource.volume = Mathf.Lerp(startVolume, endVolume, t / duration);
            yield return null;
        }

        // The loop ends before t reaches duration, so the exact end volume is set here.
        audioSource.volume = endVolume;
    }
}
