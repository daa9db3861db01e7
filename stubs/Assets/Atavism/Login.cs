// Replacement of the Atavism client's login and character selection components.
using UnityEngine;

namespace Atavism
{
	public class LoginController : MonoBehaviour
	{
		public void ShowLoginPanel() { }
		public void ShowRegisterPanel() { }
		public void SetUserName(string userName) { }
		public void SetPassword(string password) { }
		public void SetPassword2(string password) { }
		public void SetEmail(string email) { }
		public void SetEmail2(string email) { }
		public void Register() { }
		public void Login() { }
	}

	public class CharacterSelectionCreationManager : MonoBehaviour
	{
		public static CharacterSelectionCreationManager Instance { get; private set; }

		public string ErrorMessage { get; private set; }

		public void StartCharacterCreation() { }
		public void CancelCharacterCreation() { }
		public void SetCharacterName(string characterName) { }
		public void CreateCharacter() { }
		public void Play() { }
		public void RegisterModularCharacterSlider(ModularCharacterSlider slider) { }
	}

	public class UGUICharacterSelectSlot : MonoBehaviour
	{
		public void SetCharacter(CharacterEntry entry) { }
		public void SelectCharacter() { }
	}

	public class UGUICharacterRaceSlot : MonoBehaviour
	{
		public void SetRace(int raceId) { }
		public void SelectRace() { }
	}

	public class ModularCharacterColor : MonoBehaviour
	{
		public void AdjustColor(Color color) { }
	}
}
