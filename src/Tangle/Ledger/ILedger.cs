/*
 * Describes an asynchronous ledger client grouped into data storage, NFT, native-token and wallet
 * operations, each group with its own settable component property. Every operation returns a Task
 * and has its own success and failure events, so callers can either await it or subscribe. Most
 * success events carry a string. Wallet creation carries an IntPtr, the mnemonic request a
 * SecureString, and closing a bool.
 */
using System;
using System.Security;
using System.Threading.Tasks;
using Tangle.Ledger.Wallet;

namespace Tangle.Ledger
{
	public interface ILedger
	{
		/// <summary>
		/// No method takes parameters, so any input for a call has to be placed on the object
		/// beforehand, for example through these properties.
		/// </summary>
		IDataStorage DataStorage { get; set; }
		Task<string> BuildOutput();
		event Action<string> BuildOutputSuccess;
		event Action BuildOutputFailure;

		INft Nft { get; set; }
		Task<string> MintNFT();
		event Action<string> MintNFTSuccess;
		event Action MintNFTFailure;
		Task<string> SendNFT();
		event Action<string> SendNFTSuccess;
		event Action SendNFTFailure;
		Task<string> BurnNFT();
		event Action<string> BurnNFTSuccess;
		event Action BurnNFTFailure;
		Task<string> DestroyAlias();
		event Action<string> DestroyAliasSuccess;
		event Action DestroyAliasFailure;
		Task<string> GetUnspentNftOutputs();
		event Action<string> GetUnspentNftOutputsSuccess;
		event Action GetUnspentNftOutputsFailure;

		IToken Token { get; set; }
		Task<string> CreateAliasOutput();
		event Action<string> CreateAliasOutputSuccess;
		event Action CreateAliasOutputFailure;
		Task<string> CreateNativeToken();
		event Action<string> CreateNativeTokenSuccess;
		event Action CreateNativeTokenFailure;
		Task<string> SendNativeToken();
		event Action<string> SendNativeTokenSuccess;
		event Action SendNativeTokenFailure;
		Task<string> PrepareTransaction();
		event Action<string> PrepareTransactionSuccess;
		event Action PrepareTransactionFailure;
		Task<string> MeltNativeToken();
		event Action<string> MeltNativeTokenSuccess;
		event Action MeltNativeTokenFailure;
		Task<string> BurnNativeToken();
		event Action<string> BurnNativeTokenSuccess;
		event Action BurnNativeTokenFailure;
		Task<string> GetUnspentTokenOutputs();
		event Action<string> GetUnspentTokenOutputsSuccess;
		event Action GetUnspentTokenOutputsFailure;
		Task<string> SignAndSubmitTransaction();
		event Action<string> SignAndSubmitTransactionSuccess;
		event Action SignAndSubmitTransactionFailure;
		Task<string> DestroyFoundry();
		event Action<string> DestroyFoundrySuccess;
		event Action DestroyFoundryFailure;
		Task<string> ClaimOutputs();
		event Action<string> ClaimOutputsSuccess;
		event Action ClaimOutputsFailure;
		Task<string> GetClaimableOutputs();
		event Action<string> GetClaimableOutputsSuccess;
		event Action GetClaimableOutputsFailure;

		IWallet Wallet { get; set; }
		/// <summary>
		/// The result is a native pointer, not a managed object, and the success event passes the
		/// same IntPtr type.
		/// </summary>
		Task<IntPtr> CreateNewWallet();
		event Action<IntPtr> CreateNewWalletSuccess;
		event Action CreateNewWalletFailure;
		/// <summary>
		/// The phrase is returned as a SecureString rather than a plain string, and its success
		/// event carries the same type.
		/// </summary>
		Task<SecureString> RequestNewMnemonic();
		event Action<SecureString> RequestNewMnemonicSuccess;
		event Action RequestNewMnemonicFailure;
		/// <summary>
		/// Its success event carries no value, so the result is available only from the Task's
		/// bool.
		/// </summary>
		Task<bool> StoreMnemonic();
		event Action StoreMnemonicSuccess;
		event Action StoreMnemonicFailure;
		Task<string> CreateNewAccount();
		event Action<string> CreateNewAccountSuccess;
		event Action CreateNewAccountFailure;
		/// <summary>
		/// The event names drop "New": this method pairs with GenerateAddressSuccess and
		/// GenerateAddressFailure.
		/// </summary>
		Task<string> GenerateNewAddress();
		event Action<string> GenerateAddressSuccess;
		event Action GenerateAddressFailure;
		Task<string> RequestFundsFromFaucet();
		event Action<string> RequestFundsFromFaucetSuccess;
		event Action RequestFundsFromFaucetFailure;
		/// <summary>
		/// The event names are plural: GetBalance pairs with GetBalancesSuccess and
		/// GetBalancesFailure.
		/// </summary>
		Task<string> GetBalance();
		event Action<string> GetBalancesSuccess;
		event Action GetBalancesFailure;
		Task<string> SyncAccount();
		event Action<string> SyncAccountSuccess;
		event Action SyncAccountFailure;
		Task<string> Transaction();
		event Action<string> TransactionSuccess;
		event Action TransactionFailure;
		Task<string> GetAccountWithAlias();
		event Action<string> GetAccountWithAliasSuccess;
		event Action GetAccountWithAliasFailure;
		Task<string> GetAccountIndexes();
		event Action<string> GetAccountIndexesSuccess;
		event Action GetAccountIndexesFailure;
		Task<string> GetAccountWithIndex();
		event Action<string> GetAccountWithIndexSuccess;
		event Action GetAccountWithIndexFailure;
		/// <summary>
		/// Both events carry a bool, including the failure event; every other failure event here
		/// takes no value.
		/// </summary>
		Task<bool> CloseWallet();
		event Action<bool> CloseWalletSuccess;
		event Action<bool> CloseWalletFailure;
	}
}
