namespace Tangle.Ledger.Wallet
{
	/// <summary>
	/// Marks what a ledger holds as its NFT; no member is called through it.
	/// </summary>
	public interface INft
	{
	}
}
