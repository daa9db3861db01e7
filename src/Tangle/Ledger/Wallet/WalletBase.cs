using System.Security;
using UnityEngine;

namespace Tangle.Ledger.Wallet
{
	/// <summary>
	/// Holds the wallet's mnemonic as a SecureString, never as a plain string.
	/// </summary>
	public class WalletBase : MonoBehaviour, IWallet
	{
		public SecureString SecureMnemonic { get; set; }
	}
}
