/*
 * Defines an abstract Unity component that fronts a ledger and wallet backend. It holds
 * inspector-assigned references to data storage, NFT, token and wallet components. For each ledger
 * operation it pairs an abstract Task-returning method with a success event, a failure event and a
 * protected Call helper that raises one of them. Subclasses implement the operations and decide
 * when to call the helpers; the base itself never starts an operation or raises an event on its
 * own. Most helpers forward whatever result they get, even null, but the wallet and mnemonic
 * helpers turn a "successful" call with a zero pointer or null mnemonic into a failure.
 */
using System;
using System.Security;
using System.Threading.Tasks;

using UnityEngine;

using Tangle.Ledger.Wallet;


namespace Tangle.Ledger
{
	/// <summary>
	/// Unity refuses to add a second component of this type, or of any subclass, to the same
	/// GameObject, so one object carries at most one ledger.
	/// </summary>
	[DisallowMultipleComponent]
	public abstract class LedgerBase : MonoBehaviour, ILedger
	{
		/// <summary>
		/// Serialized references are set in the inspector and stay null until assigned there or
		/// through the matching interface property.
		/// </summary>
		[SerializeField] protected DataStorageBase	_dataStorage	= null;

		/// <summary>
		/// These three back the Nft, Token and Wallet properties further down; each property's
		/// setter writes straight into its field.
		/// </summary>
		[SerializeField] protected NftBase	_nft			= null;
		[SerializeField] protected TokenBase	_token			= null;
		[SerializeField] protected WalletBase _wallet			= null;


		/// <summary>
		/// The setter casts the incoming interface to the concrete base class. Assigning an
		/// IDataStorage that is not a DataStorageBase throws InvalidCastException, while assigning
		/// null simply clears the field.
		/// </summary>
		public IDataStorage DataStorage { get { return _dataStorage; } set { _dataStorage = (DataStorageBase)value; } }

		#region BuildOutput
		/// <summary>
		/// Success events carry the operation's string result; failure events carry nothing, so
		/// listeners learn only that the call failed.
		/// </summary>
		public event Action<string> BuildOutputSuccess;
		public event Action BuildOutputFailure;


		/// <summary>
		/// Returns the result as a Task; raising BuildOutputSuccess or BuildOutputFailure is a
		/// separate step through CallBuildOutput, so awaiting the task alone notifies no listener.
		/// </summary>
		public abstract Task<string> BuildOutput();

		/// <summary>
		/// Routes to exactly one event: CallBuildOutput(true, "x") hands "x" to BuildOutputSuccess,
		/// CallBuildOutput(false) raises BuildOutputFailure, and with no subscribers the
		/// null-conditional invoke does nothing. A success call without a result passes null to
		/// listeners, since no null check is made here.
		/// </summary>
		protected virtual void CallBuildOutput(bool successful, string result = null)
		{
			if (successful)
			{
				BuildOutputSuccess?.Invoke(result);
			}
			else
			{
				BuildOutputFailure?.Invoke();
			}
		}
		#endregion


		/// <summary>
		/// Same cast rule as DataStorage: assigning an INft that is not an NftBase makes the setter
		/// throw, while null clears the field.
		/// </summary>
		public INft Nft { get { return _nft; } set { _nft = (NftBase)value; } }

		#region MintNFT
		public event Action<string> MintNFTSuccess;
		public event Action MintNFTFailure;


		public abstract Task<string> MintNFT();

		/// <summary>
		/// Virtual, so a subclass can override it to add logging or extra checks; an override that
		/// skips the base call means the MintNFT events never fire.
		/// </summary>
		protected virtual void CallMintNFT(bool successful, string result = null)
		{
			if (successful)
			{
				MintNFTSuccess?.Invoke(result);
			}
			else
			{
				MintNFTFailure?.Invoke();
			}
		}
		#endregion

		#region SendNFT
		public event Action<string> SendNFTSuccess;
		public event Action SendNFTFailure;


		public abstract Task<string> SendNFT();

		protected virtual void CallSendNFT(bool successful, string result = null)
		{
			if (successful)
			{
				SendNFTSuccess?.Invoke(result);
			}
			else
			{
				SendNFTFailure?.Invoke();
			}
		}
		#endregion

		#region BurnNFT
		public event Action<string> BurnNFTSuccess;
		public event Action BurnNFTFailure;


		public abstract Task<string> BurnNFT();

		protected virtual void CallBurnNFT(bool successful, string result = null)
		{
			if (successful)
			{
				BurnNFTSuccess?.Invoke(result);
			}
			else
			{
				BurnNFTFailure?.Invoke();
			}
		}
		#endregion

		#region DestroyAlias
		public event Action<string> DestroyAliasSuccess;
		public event Action DestroyAliasFailure;


		public abstract Task<string> DestroyAlias();

		protected virtual void CallDestroyAlias(bool successful, string result = null)
		{
			if (successful)
			{
				DestroyAliasSuccess?.Invoke(result);
			}
			else
			{
				DestroyAliasFailure?.Invoke();
			}
		}
		#endregion

		#region GetUnspentNftOutputs
		public event Action<string> GetUnspentNftOutputsSuccess;
		public event Action GetUnspentNftOutputsFailure;


		public abstract Task<string> GetUnspentNftOutputs();

		/// <summary>
		/// Read operations such as this one follow the same two-way pattern; the string handed to
		/// success listeners is whatever the subclass passes, unparsed here.
		/// </summary>
		protected virtual void CallGetUnspentNftOutputs(bool successful, string result = null)
		{
			if (successful)
			{
				GetUnspentNftOutputsSuccess?.Invoke(result);
			}
			else
			{
				GetUnspentNftOutputsFailure?.Invoke();
			}
		}
		#endregion


		/// <summary>
		/// Same cast rule: only a TokenBase or null can be assigned without an
		/// InvalidCastException.
		/// </summary>
		public IToken Token { get { return _token; } set { _token = (TokenBase)value; } }

		#region CreateAliasOutput
		public event Action<string> CreateAliasOutputSuccess;
		public event Action CreateAliasOutputFailure;


		public abstract Task<string> CreateAliasOutput();

		protected virtual void CallCreateAliasOutput(bool successful, string result = null)
		{
			if (successful)
			{
				CreateAliasOutputSuccess?.Invoke(result);
			}
			else
			{
				CreateAliasOutputFailure?.Invoke();
			}
		}
		#endregion

		#region CreateNativeToken
		public event Action<string> CreateNativeTokenSuccess;
		public event Action CreateNativeTokenFailure;


		public abstract Task<string> CreateNativeToken();

		protected virtual void CallCreateNativeToken(bool successful, string result = null)
		{
			if (successful)
			{
				CreateNativeTokenSuccess?.Invoke(result);
			}
			else
			{
				CreateNativeTokenFailure?.Invoke();
			}
		}
		#endregion

		#region SendNativeToken
		public event Action<string> SendNativeTokenSuccess;
		public event Action SendNativeTokenFailure;


		public abstract Task<string> SendNativeToken();

		protected virtual void CallSendNativeToken(bool successful, string result = null)
		{
			if (successful)
			{
				SendNativeTokenSuccess?.Invoke(result);
			}
			else
			{
				SendNativeTokenFailure?.Invoke();
			}
		}
		#endregion

		#region PrepareTransaction
		public event Action<string> PrepareTransactionSuccess;
		public event Action PrepareTransactionFailure;


		/// <summary>
		/// PrepareTransaction and SignAndSubmitTransaction are separate operations with separate
		/// events; nothing in this base enforces that one runs before the other.
		/// </summary>
		public abstract Task<string> PrepareTransaction();

		protected virtual void CallPrepareTransaction(bool successful, string result = null)
		{
			if (successful)
			{
				PrepareTransactionSuccess?.Invoke(result);
			}
			else
			{
				PrepareTransactionFailure?.Invoke();
			}
		}
		#endregion

		#region MeltNativeToken
		public event Action<string> MeltNativeTokenSuccess;
		public event Action MeltNativeTokenFailure;


		public abstract Task<string> MeltNativeToken();

		protected virtual void CallMeltNativeToken(bool successful, string result = null)
		{
			if (successful)
			{
				MeltNativeTokenSuccess?.Invoke(result);
			}
			else
			{
				MeltNativeTokenFailure?.Invoke();
			}
		}
		#endregion

		#region BurnNativeToken
		public event Action<string> BurnNativeTokenSuccess;
		public event Action BurnNativeTokenFailure;


		public abstract Task<string> BurnNativeToken();

		protected virtual void CallBurnNativeToken(bool successful, string result = null)
		{
			if (successful)
			{
				BurnNativeTokenSuccess?.Invoke(result);
			}
			else
			{
				BurnNativeTokenFailure?.Invoke();
			}
		}
		#endregion

		#region GetUnspentTokenOutputs
		public event Action<string> GetUnspentTokenOutputsSuccess;
		public event Action GetUnspentTokenOutputsFailure;


		public abstract Task<string> GetUnspentTokenOutputs();

		protected virtual void CallGetUnspentTokenOutputs(bool successful, string result = null)
		{
			if (successful)
			{
				GetUnspentTokenOutputsSuccess?.Invoke(result);
			}
			else
			{
				GetUnspentTokenOutputsFailure?.Invoke();
			}
		}
		#endregion

		#region SignAndSubmitTransaction
		public event Action<string> SignAndSubmitTransactionSuccess;
		public event Action SignAndSubmitTransactionFailure;


		public abstract Task<string> SignAndSubmitTransaction();

		protected virtual void CallSignAndSubmitTransaction(bool successful, string result = null)
		{
			if (successful)
			{
				SignAndSubmitTransactionSuccess?.Invoke(result);
			}
			else
			{
				SignAndSubmitTransactionFailure?.Invoke();
			}
		}
		#endregion

		#region DestroyFoundry
		public event Action<string> DestroyFoundrySuccess;
		public event Action DestroyFoundryFailure;


		public abstract Task<string> DestroyFoundry();

		protected virtual void CallDestroyFoundry(bool successful, string result = null)
		{
			if (successful)
			{
				DestroyFoundrySuccess?.Invoke(result);
			}
			else
			{
				DestroyFoundryFailure?.Invoke();
			}
		}
		#endregion

		#region ClaimOutputs
		public event Action<string> ClaimOutputsSuccess;
		public event Action ClaimOutputsFailure;


		public abstract Task<string> ClaimOutputs();

		protected virtual void CallClaimOutputs(bool successful, string result = null)
		{
			if (successful)
			{
				ClaimOutputsSuccess?.Invoke(result);
			}
			else
			{
				ClaimOutputsFailure?.Invoke();
			}
		}
		#endregion

		#region GetClaimableOutputs
		public event Action<string> GetClaimableOutputsSuccess;
		public event Action GetClaimableOutputsFailure;


		public abstract Task<string> GetClaimableOutputs();

		protected virtual void CallGetClaimableOutputs(bool successful, string result = null)
		{
			if (successful)
			{
				GetClaimableOutputsSuccess?.Invoke(result);
			}
			else
			{
				GetClaimableOutputsFailure?.Invoke();
			}
		}
		#endregion


		/// <summary>
		/// Same cast rule: only a WalletBase or null can be assigned without an
		/// InvalidCastException.
		/// </summary>
		public IWallet Wallet { get { return _wallet; } set { _wallet = (WalletBase)value; } }

		#region CreateNewWallet
		/// <summary>
		/// Success hands listeners a raw native handle as an IntPtr rather than a string; the
		/// helper below ensures it is non-zero when this event fires.
		/// </summary>
		public event Action<IntPtr> CreateNewWalletSuccess;
		public event Action CreateNewWalletFailure;


		public abstract Task<IntPtr> CreateNewWallet();

		/// <summary>
		/// Unlike the string helpers, this one has no default for walletPtr. Tracing it: (true,
		/// IntPtr.Zero) logs an error and raises CreateNewWalletFailure; (true, p) with p non-zero
		/// raises CreateNewWalletSuccess(p); (false, anything) raises the failure event without
		/// looking at the pointer.
		/// </summary>
		protected virtual void CallCreateWallet(bool successful, IntPtr walletPtr)
		{
			if (successful)
			{
				if (walletPtr != IntPtr.Zero)
				{
					CreateNewWalletSuccess?.Invoke(walletPtr);
				}
				else
				{
					Debug.LogError("[LedgerBase.CallCreateWallet] ERROR: Successful wallet-creation but zero pointer!");
					CreateNewWalletFailure?.Invoke();
				}
			}
			else
			{
				CreateNewWalletFailure?.Invoke();
			}
		}
		#endregion

		#region RequestNewMnemonic
		/// <summary>
		/// The mnemonic travels as a SecureString; the helper below passes the same instance to
		/// every subscriber and neither copies nor disposes it.
		/// </summary>
		public event Action<SecureString> RequestNewMnemonicSuccess;
		public event Action RequestNewMnemonicFailure;


		public abstract Task<SecureString> RequestNewMnemonic();

		/// <summary>
		/// A successful call with a null mnemonic is downgraded: an error is logged and
		/// RequestNewMnemonicFailure fires, so success listeners never receive null.
		/// </summary>
		protected virtual void CallRequestNewMnemonic(bool successful, SecureString mnemonic = null)
		{
			if (successful)
			{
				if (mnemonic != null)
				{
					RequestNewMnemonicSuccess?.Invoke(mnemonic);
				}
				else
				{
					Debug.LogError("[LedgerBase.CallCreateWallet] ERROR: Successful wallet-creation but zero pointer!");
					RequestNewMnemonicFailure?.Invoke();
				}
			}
			else
			{
				RequestNewMnemonicFailure?.Invoke();
			}
		}
		#endregion

		#region StoreMnemonic
		/// <summary>
		/// Neither event carries data; when CallStoreMnemonic is used, StoreMnemonic's bool outcome
		/// shows only in which event fires.
		/// </summary>
		public event Action StoreMnemonicSuccess;
		public event Action StoreMnemonicFailure;


		public abstract Task<bool> StoreMnemonic();

		protected virtual void CallStoreMnemonic(bool successful)
		{
			if (successful)
			{
				StoreMnemonicSuccess?.Invoke();
			}
			else
			{
				StoreMnemonicFailure?.Invoke();
			}
		}
		#endregion

		#region CreateNewAccount
		public event Action<string> CreateNewAccountSuccess;
		public event Action CreateNewAccountFailure;


		public abstract Task<string> CreateNewAccount();

		protected virtual void CallCreateNewAccount(bool successful, string accountDetails = null)
		{
			if (successful)
			{
				CreateNewAccountSuccess?.Invoke(accountDetails);
			}
			else
			{
				CreateNewAccountFailure?.Invoke();
			}
		}
		#endregion

		#region GenerateNewAddress
		public event Action<string> GenerateAddressSuccess;
		public event Action GenerateAddressFailure;


		public abstract Task<string> GenerateNewAddress();

		protected virtual void CallGenerateAddress(bool successful, string newAddress = null)
		{
			if (successful)
			{
				GenerateAddressSuccess?.Invoke(newAddress);
			}
			else
			{
				GenerateAddressFailure?.Invoke();
			}
		}
		#endregion

		#region RequestFundsFromFaucet
		public event Action<string> RequestFundsFromFaucetSuccess;
		public event Action RequestFundsFromFaucetFailure;


		public abstract Task<string> RequestFundsFromFaucet();

		protected virtual void CallRequestFundsFromFaucet(bool successful, string result = null)
		{
			if (successful)
			{
				RequestFundsFromFaucetSuccess?.Invoke(result);
			}
			else
			{
				RequestFundsFromFaucetFailure?.Invoke();
			}
		}
		#endregion

		#region GetBalances
		public event Action<string> GetBalancesSuccess;
		public event Action GetBalancesFailure;


		/// <summary>
		/// Results of this method surface through the GetBalances events, raised by
		/// CallGetBalances.
		/// </summary>
		public abstract Task<string> GetBalance();

		protected virtual void CallGetBalances(bool successful, string newBalances = null)
		{
			if (successful)
			{
				GetBalancesSuccess?.Invoke(newBalances);
			}
			else
			{
				GetBalancesFailure?.Invoke();
			}
		}
		#endregion

		#region SyncAccount
		public event Action<string> SyncAccountSuccess;
		public event Action SyncAccountFailure;


		public abstract Task<string> SyncAccount();

		protected virtual void CallSyncAccount(bool successful, string newBalances = null)
		{
			if (successful)
			{
				SyncAccountSuccess?.Invoke(newBalances);
			}
			else
			{
				SyncAccountFailure?.Invoke();
			}
		}
		#endregion

		#region GetAccountWithAlias
		public event Action<string> GetAccountWithAliasSuccess;
		public event Action GetAccountWithAliasFailure;


		public abstract Task<string> GetAccountWithAlias();

		protected virtual void CallGetAccountWithAlias(bool successful, string accountDetails = null)
		{
			if (successful)
			{
				GetAccountWithAliasSuccess?.Invoke(accountDetails);
			}
			else
			{
				GetAccountWithAliasFailure?.Invoke();
			}
		}
		#endregion

		#region GetAccountIndexes
		public event Action<string> GetAccountIndexesSuccess;
		public event Action GetAccountIndexesFailure;


		/// <summary>
		/// The account lookups by alias, index list and index each deliver their result as a string
		/// through their own success events; any parsing is left to listeners.
		/// </summary>
		public abstract Task<string> GetAccountIndexes();

		protected virtual void CallGetAccountIndexes(bool successful, string accountDetails = null)
		{
			if (successful)
			{
				GetAccountIndexesSuccess?.Invoke(accountDetails);
			}
			else
			{
				GetAccountIndexesFailure?.Invoke();
			}
		}
		#endregion

		#region GetAccountWithIndex
		public event Action<string> GetAccountWithIndexSuccess;
		public event Action GetAccountWithIndexFailure;


		public abstract Task<string> GetAccountWithIndex();

		protected virtual void CallGetAccountWithIndex(bool successful, string accountDetails = null)
		{
			if (successful)
			{
				GetAccountWithIndexSuccess?.Invoke(accountDetails);
			}
			else
			{
				GetAccountWithIndexFailure?.Invoke();
			}
		}
		#endregion

		#region Transactoin
		public event Action<string> TransactionSuccess;
		public event Action TransactionFailure;


		/// <summary>
		/// The transaction result reaches TransactionSuccess as the string passed in sendFunds,
		/// forwarded unchanged and possibly null.
		/// </summary>
		public abstract Task<string> Transaction();

		protected virtual void CallTransaction(bool successful, string sendFunds = null)
		{
			if (successful)
			{
				TransactionSuccess?.Invoke(sendFunds);
			}
			else
			{
				TransactionFailure?.Invoke();
			}
		}
		#endregion

		#region CloseWallet
		/// <summary>
		/// Both close events take a bool, which always equals the branch taken: true for success,
		/// false for failure.
		/// </summary>
		public event Action<bool> CloseWalletSuccess;
		public event Action<bool> CloseWalletFailure;


		public abstract Task<bool> CloseWallet();

		protected virtual void CallCloseWallet(bool successful)
		{
			if (successful)
			{
				CloseWalletSuccess?.Invoke(successful);
			}
			else
			{
				CloseWalletFailure?.Invoke(successful);
			}
		}
		#endregion

		/// <summary>
		/// Subclasses supply this mapping from a wallet handle to a client handle. It has no
		/// matching events or Call helper, so its outcome reaches callers only through the returned
		/// task.
		/// </summary>
		protected abstract Task<IntPtr> GetClient(IntPtr walletPtr);
	}
}
