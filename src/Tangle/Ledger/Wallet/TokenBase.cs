/*
 * An empty MonoBehaviour, so a token can sit on a GameObject.
 */
using UnityEngine;

namespace Tangle.Ledger.Wallet
{
	public class TokenBase : MonoBehaviour, IToken
	{
	}
}
