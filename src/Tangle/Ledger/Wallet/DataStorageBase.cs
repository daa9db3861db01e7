using UnityEngine;

namespace Tangle.Ledger.Wallet
{
	/// <summary>
	/// The three strings are serialized, so a scene or the inspector sets them.
	/// </summary>
	public class DataStorageBase : MonoBehaviour, IDataStorage
	{
		[SerializeField] protected string _recipientAddress	= "";
		[SerializeField] protected string _tag				= "";
		[SerializeField] protected string _metadata			= "";

		public string RecipientAddress { get { return _recipientAddress; } set { _recipientAddress = value; } }
		public string Tag { get { return _tag; } set { _tag = value; } }
		public string Metadata { get { return _metadata; } set { _metadata = value; } }
	}
}
