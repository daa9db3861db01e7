// Replacement of the Atavism client's login and character selection components.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Atavism
{
	/// <summary>The login scene's panels: registers and logs in accounts on the game server.</summary>
	public class LoginController : MonoBehaviour
	{
		private string _userName, _password, _password2, _email, _email2;

		public LoginState State { get; private set; } = LoginState.Login;
		public string ErrorMessage { get; private set; }

		public void ShowLoginPanel() => State = LoginState.Login;
		public void ShowRegisterPanel() => State = LoginState.Register;
		public void SetUserName(string userName) => _userName = userName;
		public void SetPassword(string password) => _password = password;
		public void SetPassword2(string password) => _password2 = password;
		public void SetEmail(string email) => _email = email;
		public void SetEmail2(string email) => _email2 = email;

		/// <summary>Creates the account when the name is free and both confirmations match.</summary>
		public void Register()
		{
			ErrorMessage = _password != _password2 ? "The passwords do not match."
				: _email != _email2 ? "The email addresses do not match."
				: GameServer.Register(_userName, _password, _email) ? null : "That account name is already taken.";
		}

		/// <summary>With the right password, goes on to the character scene.</summary>
		public void Login()
		{
			if (!GameServer.Login(_userName, _password))
			{
				ErrorMessage = "Wrong account name or password.";
				return;
			}
			ErrorMessage = null;
			State = LoginState.CharacterSelect;
			SceneManager.LoadScene(ClientAPI.Instance.characterSceneName);
		}
	}

	/// <summary>The character scene: selects or creates a character and enters the world with it.</summary>
	public class CharacterSelectionCreationManager : MonoBehaviour
	{
		public static CharacterSelectionCreationManager Instance { get; private set; }

		private readonly List<ModularCharacterSlider> _sliders = new List<ModularCharacterSlider>();
		private readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();
		private CharacterEntry _character;
		private string _characterName;
		private int _raceId;

		public LoginState State { get; private set; } = LoginState.CharacterSelect;
		public string ErrorMessage { get; private set; }

		private void Awake() => Instance = this;

		public void StartCharacterCreation()
		{
			State = LoginState.CharacterCreate;
			ErrorMessage = null;
		}

		public void CancelCharacterCreation() => State = LoginState.CharacterSelect;
		public void SetCharacterName(string characterName) => _characterName = characterName;
		public void CharacterSelected(CharacterEntry entry) => _character = entry;
		public void RaceSelected(int raceId) => _raceId = raceId;
		public void RegisterModularCharacterSlider(ModularCharacterSlider slider) => _sliders.Add(slider);
		public void ColorSelected(string part, Color color) => _colors[part] = color;

		/// <summary>Makes the character on the server with the sliders' DNA and the chosen colours,
		/// and selects it; a taken name sets ErrorMessage.</summary>
		public void CreateCharacter()
		{
			var dna = new Dictionary<string, float>();
			_sliders.ForEach(s => dna[s.dna] = s.slider.value);
			var character = GameServer.CreateCharacter(_characterName, _raceId, dna, new Dictionary<string, Color>(_colors));
			if (character == null)
			{
				ErrorMessage = "That name is already in use.  Please pick another.";
				return;
			}
			ErrorMessage = null;
			_character = character.ToEntry();
			State = LoginState.CharacterSelect;
		}

		/// <summary>The selected character becomes the player and the world scene loads.</summary>
		public void Play()
		{
			ClientAPI._playerOid = ((OID)_character["characterId"]).ToLong();
			ClientAPI.WorldManager.sceneLoaded = false;
			SceneManager.LoadScene(GameServer.WorldSceneName);
		}
	}

	public class UGUICharacterSelectSlot : MonoBehaviour
	{
		private CharacterEntry _character;

		public void SetCharacter(CharacterEntry entry) => _character = entry;
		public void SelectCharacter() => CharacterSelectionCreationManager.Instance.CharacterSelected(_character);
	}

	public class UGUICharacterRaceSlot : MonoBehaviour
	{
		private int _raceId;

		public void SetRace(int raceId) => _raceId = raceId;
		public void SelectRace() => CharacterSelectionCreationManager.Instance.RaceSelected(_raceId);
	}

	/// <summary>A colour panel of the creation screen; its GameObject's name names the part coloured.</summary>
	public class ModularCharacterColor : MonoBehaviour
	{
		public void AdjustColor(Color color) => CharacterSelectionCreationManager.Instance.ColorSelected(name, color);
	}
}
