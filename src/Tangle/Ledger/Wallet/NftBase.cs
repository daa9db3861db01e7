/*
 * An empty MonoBehaviour, so an NFT can sit on a GameObject.
 */
using UnityEngine;

namespace Tangle.Ledger.Wallet
{
	public class NftBase : MonoBehaviour, INft
	{
	}
}
