// Replacement of the Atavism client's API and object types that the scripts call.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Atavism
{
	public class OID
	{
		private readonly long _value;

		private OID(long value) { _value = value; }

		public static OID fromLong(long value) => new OID(value);
		public long ToLong() => _value;
		public override string ToString() => _value.ToString();
	}

	/// <summary>A character of the account: characterId (OID), characterName, race.</summary>
	public class CharacterEntry : Dictionary<string, object>
	{
	}

	public class LoginSettings
	{
	}

	public class AtavismWorldManager
	{
		/// <summary>True once the world scene Play loads has loaded.</summary>
		public bool sceneLoaded { get; set; }
	}

	/// <summary>An object of the world, as the client knows it by oid.</summary>
	public class AtavismObjectNode
	{
		public GameObject GameObject { get; set; }
		public AtavismObjectNode Parent { get; set; }
	}

	/// <summary>Ties a GameObject to its world object.</summary>
	public class AtavismNode : MonoBehaviour
	{
		private OID _oid;

		/// <summary>Setting it makes this object the node of that oid.</summary>
		public OID Oid
		{
			get => _oid;
			set
			{
				_oid = value;
				ClientAPI._nodes[value.ToLong()] = new AtavismObjectNode { GameObject = gameObject };
			}
		}
	}

	public class ClientAPI
	{
		public static ClientAPI Instance { get; } = new ClientAPI();
		public static AtavismWorldManager WorldManager { get; } = new AtavismWorldManager();

		internal static readonly Dictionary<long, AtavismObjectNode> _nodes = new Dictionary<long, AtavismObjectNode>();
		internal static long _playerOid;

		public string characterSceneName = "CharacterSelection";

		static ClientAPI() => SceneManager.sceneLoaded += (scene, mode) => WorldManager.sceneLoaded |= scene.name == GameServer.WorldSceneName;

		/// <summary>The characters of the account logged in.</summary>
		public static List<CharacterEntry> GetCharacterEntries() => GameServer.Characters.Select(c => c.ToEntry()).ToList();

		/// <summary>The oid of the character the player entered the world with.</summary>
		public static long GetPlayerOid() => _playerOid;

		public static AtavismObjectNode GetObjectNode(long oid) => _nodes.TryGetValue(oid, out var node) ? node : null;
	}

	public class AtavismEventData
	{
		public string eventType;
		public string[] eventArgs;
	}

	/// <summary>Sends the events the game server raises to the behaviours registered for them,
	/// through their OnEvent(AtavismEventData).</summary>
	public static class AtavismEventSystem
	{
		private static readonly List<(string eventName, MonoBehaviour behaviour)> _handlers = new List<(string, MonoBehaviour)>();

		public static void RegisterEvent(string eventName, MonoBehaviour behaviour) => _handlers.Add((eventName, behaviour));

		public static void DispatchEvent(string eventName, string[] args)
		{
			var data = new AtavismEventData { eventType = eventName, eventArgs = args };
			foreach (var (name, behaviour) in _handlers.ToArray())
			{
				if (name == eventName && behaviour != null)
				{
					behaviour.GetType().GetMethod("OnEvent")?.Invoke(behaviour, new object[] { data });
				}
			}
		}
	}

	/// <summary>Coordinated effects are art; running one logs its name and source.</summary>
	public static class CoordinatedEffectSystem
	{
		public static void ExecuteCoordinatedEffect(string coordEffectName, Dictionary<string, object> props)
		{
			Debug.Log($"Coordinated effect {coordEffectName} from {props["sourceOID"]}");
		}
	}
}
