/*
 * Declares string properties for a recipient address, a tag and metadata.
 */
namespace Tangle.Ledger.Wallet
{
	public interface IDataStorage
	{
		string RecipientAddress { get; set; }
		string Tag { get; set; }
		string Metadata { get; set; }
	}
}
