// Replacement of the Atavism client's API and object types that the scripts call.
using System.Collections.Generic;
using UnityEngine;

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

	public class CharacterEntry : Dictionary<string, object>
	{
	}

	public class LoginSettings
	{
	}

	public class AtavismWorldManager
	{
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
		public OID Oid { get; set; }
	}

	public class ClientAPI
	{
		public static ClientAPI Instance { get; } = new ClientAPI();
		public static AtavismWorldManager WorldManager { get; } = new AtavismWorldManager();

		public string characterSceneName;

		public static List<CharacterEntry> GetCharacterEntries() => new List<CharacterEntry>();
		public static long GetPlayerOid() => 0;
		public static AtavismObjectNode GetObjectNode(long oid) => null;
	}

	public class AtavismEventData
	{
		public string eventType;
		public string[] eventArgs;
	}

	public static class AtavismEventSystem
	{
		public static void RegisterEvent(string eventName, MonoBehaviour behaviour) { }
	}

	public static class CoordinatedEffectSystem
	{
		public static void ExecuteCoordinatedEffect(string coordEffectName, Dictionary<string, object> props) { }
	}
}
