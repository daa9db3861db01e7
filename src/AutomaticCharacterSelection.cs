/*
 * Picks or creates a character without player input once the component starts. If ClientAPI
 * returns any character entries, the first is placed in the select slot, selected after 0.5 s and
 * played 4 s later. Otherwise creation is cancelled and restarted, the serialized race is chosen,
 * a random adjective-and-animal name is set and the character is created, with play following 4 s
 * later. CharacterSelectionCreationManager.Instance carries every creation and play call, and each
 * delayed step is scheduled by method name through Invoke.
 */
using Atavism;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AutomaticCharacterSelection : MonoBehaviour
{
    /// <summary>
    /// Race id passed to SetRace during creation; editable in the inspector.
    /// </summary>
    [SerializeField]
    private int _raceId = 22;

    private UGUICharacterSelectSlot _characterSelectSlot;
    private UGUICharacterRaceSlot _characterRaceSlot;
    private List<CharacterEntry> _characterEntries = new List<CharacterEntry>();

    private Atavism.LoginSettings loginSettings = new LoginSettings();

    // Start is called before the first frame update
    void Start()
    {
        _characterSelectSlot = GetComponent<UGUICharacterSelectSlot>();
        _characterRaceSlot = GetComponent<UGUICharacterRaceSlot>();
        _characterEntries = ClientAPI.GetCharacterEntries();

        if (_characterEntries.Count > 0)
        {
            CharacterEntry entry = _characterEntries[0]; // Choose the first character
            _characterSelectSlot.SetCharacter(entry);
            Invoke("SelectCharacter", 0.5f);
        } else
        {
            Invoke("CreateCharacter", 0.5f);
        }
    }

    private void SelectCharacter()
    {
        _characterSelectSlot.SelectCharacter();
        Invoke("PlayGame", 4f);
    }

    private void PlayGame()
    {
        CharacterSelectionCreationManager.Instance.Play();
    }

    private void CreateCharacter()
    {
        try
        {
            // If this throws, the catch reschedules CreateCharacter every 0.5 s, with no limit,
            // until it succeeds.
            CharacterSelectionCreationManager.Instance.CancelCharacterCreation();
            Invoke("CreateCharacterHelperMethod", 0.5f);
        }
        catch (Exception e)
        {
            Debug.Log($"Restart character creation process {e}");
            Invoke("CreateCharacter", 0.5f);
        }
    }

    private void CreateCharacterHelperMethod()
    {
        try
        {
            CharacterSelectionCreationManager.Instance.StartCharacterCreation();
            _characterRaceSlot.SetRace(_raceId);
            _characterRaceSlot.SelectRace();

            // Generate username randomly
            string username = GenerateUsername();
            CharacterSelectionCreationManager.Instance.SetCharacterName(username);

            CharacterSelectionCreationManager.Instance.CreateCharacter();

            // Exact text match: a name clash retries with a new random name, and any other message
            // falls through to PlayGame. Exceptions in this method are only logged, so creation
            // and play stop there.
            if (CharacterSelectionCreationManager.Instance.ErrorMessage == "That name is already in use.  Please pick another.")
            {
                Invoke("CreateCharacterHelperMethod", 0.5f);
                return;
            }

            Invoke("PlayGame", 4f);
        }
        catch (Exception e)
        {
            Debug.Log("Restart character creation process " + e.Message);
        }
    }

    private string GenerateUsername()
    {
        List<PluckConstants.adjectives> adjectives = Enum.GetValues(typeof(PluckConstants.adjectives)).Cast<PluckConstants.adjectives>().ToList();
        List<PluckConstants.animals> animals = Enum.GetValues(typeof(PluckConstants.animals)).Cast<PluckConstants.animals>().ToList();

        // Pick random variables
        int randomAdjectiveIndex = UnityEngine.Random.Range(0, adjectives.Count);
        // Integer Range excludes its maximum, so each index is valid; the result has the form
        // "<adjective> <animal>" with one space.
        int randomAnimalIndex = UnityEngine.Random.Range(0, animals.Count);

        return $"{adjectives[randomAdjectiveIndex]} {animals[randomAnimalIndex]}";
    }
}
