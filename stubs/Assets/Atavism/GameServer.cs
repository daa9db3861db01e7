// Replacement of the Atavism game server: accounts and their characters, kept in memory.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Atavism
{
	/// <summary>A character as the game server keeps it.</summary>
	public class GameCharacter
	{
		public long Oid;
		public string Name;
		public int Race;
		public Dictionary<string, float> Dna;
		/// <summary>Colours by the name of the colour panel that gave them.</summary>
		public Dictionary<string, Color> Colors;

		public CharacterEntry ToEntry() => new CharacterEntry { ["characterId"] = OID.fromLong(Oid), ["characterName"] = Name, ["race"] = Race };
	}

	public static class GameServer
	{
		internal class Account
		{
			public string Password;
			public string Email;
			public readonly List<GameCharacter> Characters = new List<GameCharacter>();
		}

		internal static readonly Dictionary<string, Account> _accounts = new Dictionary<string, Account>();
		private static long _lastOid;

		/// <summary>The scene Play loads; the host fills it from SceneManager.sceneLoaded.</summary>
		public static string WorldSceneName = "World";

		/// <summary>The account logged in, or null.</summary>
		public static string LoggedInAccount { get; private set; }

		/// <summary>The characters of the account logged in.</summary>
		public static List<GameCharacter> Characters => LoggedInAccount == null ? new List<GameCharacter>() : _accounts[LoggedInAccount].Characters;

		/// <summary>False when the name is taken.</summary>
		public static bool Register(string name, string password, string email)
		{
			if (_accounts.ContainsKey(name))
			{
				return false;
			}
			_accounts[name] = new Account { Password = password, Email = email };
			return true;
		}

		public static bool Login(string name, string password)
		{
			if (!_accounts.TryGetValue(name, out var account) || account.Password != password)
			{
				return false;
			}
			LoggedInAccount = name;
			return true;
		}

		/// <summary>Adds a character to the account logged in; null when any account has one of that name.</summary>
		public static GameCharacter CreateCharacter(string name, int race, Dictionary<string, float> dna, Dictionary<string, Color> colors)
		{
			if (_accounts.Values.Any(a => a.Characters.Any(c => c.Name == name)))
			{
				return null;
			}
			var character = new GameCharacter { Oid = ++_lastOid, Name = name, Race = race, Dna = dna, Colors = colors };
			_accounts[LoggedInAccount].Characters.Add(character);
			return character;
		}

		/// <summary>For tests: forgets every account.</summary>
		internal static void Reset()
		{
			_accounts.Clear();
			LoggedInAccount = null;
		}
	}
}
