/*
 * Covers several small runtime utilities, one per test: the animator delay, transform followers,
 * Tangle.Utilities.Convert parsing, the Json writer with IRC30 token metadata, SecureString round
 * trips, the timed mnemonic display, and LedgerBase's routing of results to success and failure
 * events. Each test resets the player loop first, so PlayerLoop.Run and PlayerLoop.Frame count
 * time from zero. The ledger test uses a nested subclass that answers every abstract call with
 * null. Its Report method calls the protected build, wallet, mnemonic and close helpers in that
 * fixed order.
 */
using System;
using System.Collections.Generic;
using System.Security;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Pluck;
using Tangle.Ledger;
using Tangle.Ledger.Wallet;
using Tangle.Utilities;
using TMPro;
using UnityEngine;
using Xunit;

public class CoreTests
{
    public CoreTests() => PlayerLoop.Reset();

    [Fact]
    public void AnimatorDelayRestoresControllerAfterPointTwoSeconds()
    {
        var go = new GameObject("a");
        var animator = go.AddComponent<Animator>();
        var controller = new RuntimeAnimatorController();
        animator.runtimeAnimatorController = controller;
        go.AddComponent<AnimatorDelay>();
        // After one frame the controller is cleared. At 0.18 s it is still null, and only once 0.2
        // s is crossed (0.18 + 0.04 = 0.22) is the same instance put back.
        PlayerLoop.Frame();
        Assert.Null(animator.runtimeAnimatorController);
        PlayerLoop.Run(0.18f);
        Assert.Null(animator.runtimeAnimatorController);
        PlayerLoop.Run(0.04f);
        Assert.Same(controller, animator.runtimeAnimatorController);
    }

    [Fact]
    public void FollowerFollowsAndStaticFollowerSnapsOnce()
    {
        var target = new GameObject("target").transform;
        var follower = new GameObject("follower").AddComponent<SimpleTransformFollower>();
        follower.SetFollowTransform(target);
        target.position = new Vector3(1, 2, 3);
        // Rotating 90 degrees about up turns forward (0,0,1) into (1,0,0), which is what the
        // Vector3.right check expects.
        target.rotation = Quaternion.AngleAxis(90, Vector3.up);
        PlayerLoop.Frame();
        Assert.Equal(new Vector3(1, 2, 3), follower.transform.position);
        Assert.Equal(Vector3.right, follower.transform.forward);

        // Passing true makes the follower snap once, so moving the target to the origin afterwards
        // leaves it at (1,2,3).
        follower.SetFollowTransform(target, true);
        target.position = Vector3.zero;
        PlayerLoop.Frame();
        Assert.Equal(new Vector3(1, 2, 3), follower.transform.position);

        var other = new GameObject("other").transform;
        other.position = new Vector3(5, 0, 0);
        follower.SetFollowObject(other);
        PlayerLoop.Frame();
        // Even after switching to another object at (5,0,0), the follower is expected to stay at
        // (1,2,3).
        Assert.Equal(new Vector3(1, 2, 3), follower.transform.position);
    }

    [Fact]
    public void ConvertParsesOrFallsBack()
    {
        // ulong.MaxValue parses exactly. The fallbacks differ by type: "-1" gives 0 as a ulong, an
        // unparsable string gives -1 as an int, and null gives 0 as a uint.
        Assert.Equal(18446744073709551615UL, Tangle.Utilities.Convert.ToUlong("18446744073709551615"));
        Assert.Equal(0UL, Tangle.Utilities.Convert.ToUlong("-1"));
        Assert.Equal(-1, Tangle.Utilities.Convert.ToInt("x"));
        Assert.Equal(0U, Tangle.Utilities.Convert.ToUint(null));
        // The "0X" prefix is accepted in upper case. A single digit "a" still yields one
        // character, a newline.
        Assert.Equal("Hello", Tangle.Utilities.Convert.FromHexString("0X48656c6c6f"));
        Assert.Equal("\n", Tangle.Utilities.Convert.FromHexString("a"));
    }

    [Fact]
    public void JsonAndTokenMetadata()
    {
        var d = new Dictionary<string, string> { ["a"] = "1", ["b"] = "2" };
        // Expected layout: each brace and each entry sits on its own line joined by \n, with no
        // spaces after colons or commas, and entries follow insertion order.
        Assert.Equal("{\n\"a\":\"1\",\n\"b\":\"2\"\n}", Json.ToJson(d));
        Assert.Equal("[\n{\n\"a\":\"1\",\n\"b\":\"2\"\n},\n{\n\"a\":\"1\",\n\"b\":\"2\"\n}\n]", Json.ToJson(new List<Dictionary<string, string>> { d, d }));
        var quoted = new Dictionary<string, string> { ["say \"hi\""] = "a\\b\nc" };
        // Deserializing the output with Newtonsoft must give back the same dictionary, so quotes,
        // backslashes and newlines in keys and values have to be escaped.
        Assert.Equal(quoted, JsonConvert.DeserializeObject<Dictionary<string, string>>(Json.ToJson(quoted)));
        var json = new IRC30Token().SetName("Gold").SetSymbol("GLD").SetDecimals(6).ToJson();
        // An unset description is written as null, and the fields follow "standard" in this exact
        // order.
        Assert.Contains("\"standard\":\"IRC30\",\"name\":\"Gold\",\"description\":null,\"symbol\":\"GLD\",\"decimals\":6", json);
    }

    [Fact]
    public void SecurityRoundTripsAndReportsEmpty()
    {
        var secure = Security.Secure("word list");
        // Secure yields a read-only SecureString. An empty SecureString reads back as the literal
        // "SecureString Error", not as an empty string.
        Assert.True(secure.IsReadOnly());
        Assert.Equal("word list", Security.Insecure(secure));
        Assert.Equal("SecureString Error", Security.Insecure(new SecureString()));
    }

    [Fact]
    public void DisplayMnemonicShowsForTenSecondsFromTheLastShow()
    {
        var go = new GameObject("wallet");
        var display = go.AddComponent<DisplayMnemonic>();
        display._wallet = go.AddComponent<WalletBase>();
        display._wallet.SecureMnemonic = Security.Secure("apple pear");
        display.mnemonic = go.AddComponent<TMP_InputField>();
        display.Show();
        Assert.Equal("apple pear", display.mnemonic.text);
        // A second Show at 6 s restarts the ten-second timer. The text survives to 12 s and clears
        // only after 6 + 4.1 = 10.1 s have passed since that Show.
        PlayerLoop.Run(6);
        display.Show();
        PlayerLoop.Run(6);
        Assert.Equal("apple pear", display.mnemonic.text);
        PlayerLoop.Run(4.1f);
        Assert.Equal("", display.mnemonic.text);
    }

    [Fact]
    public void LedgerRoutesResultsToTheirEvents()
    {
        var ledger = new GameObject("ledger").AddComponent<TestLedger>();
        var seen = new List<object>();
        ledger.BuildOutputSuccess += r => seen.Add(r);
        ledger.BuildOutputFailure += () => seen.Add("build failed");
        ledger.CreateNewWalletSuccess += p => seen.Add(p);
        ledger.CreateNewWalletFailure += () => seen.Add("wallet failed");
        ledger.RequestNewMnemonicSuccess += m => seen.Add(m);
        ledger.RequestNewMnemonicFailure += () => seen.Add("mnemonic failed");
        ledger.CloseWalletSuccess += f => seen.Add(f);
        ledger.CloseWalletFailure += f => seen.Add(f);

        // Events arrive in Report's call order: build, wallet, mnemonic, close. With ok true, a
        // non-null output and a non-zero pointer succeed, the null mnemonic fails, and close
        // success passes true.
        ledger.Report(true, "out", new IntPtr(7), null);
        Assert.Equal(new object[] { "out", new IntPtr(7), "mnemonic failed", true }, seen);
        seen.Clear();
        var mnemonic = Security.Secure("m");
        // A null output still counts as build success, so null is recorded, while IntPtr.Zero
        // counts as a wallet failure.
        ledger.Report(true, null, IntPtr.Zero, mnemonic);
        Assert.Equal(new object[] { null, "wallet failed", mnemonic, true }, seen);
        seen.Clear();
        // With ok false, every step fails whatever values are passed, and CloseWalletFailure
        // receives false.
        ledger.Report(false, "out", new IntPtr(7), mnemonic);
        Assert.Equal(new object[] { "build failed", "wallet failed", "mnemonic failed", false }, seen);
    }

    /// <summary>
    /// Overrides every abstract member only so LedgerBase can be instantiated; the test reaches
    /// only the protected helpers through Report.
    /// </summary>
    private class TestLedger : LedgerBase
    {
        public void Report(bool ok, string output, IntPtr wallet, SecureString mnemonic)
        {
            CallBuildOutput(ok, output);
            CallCreateWallet(ok, wallet);
            CallRequestNewMnemonic(ok, mnemonic);
            CallCloseWallet(ok);
        }

        public override Task<string> BuildOutput() => null;
        public override Task<string> MintNFT() => null;
        public override Task<string> SendNFT() => null;
        public override Task<string> BurnNFT() => null;
        public override Task<string> DestroyAlias() => null;
        public override Task<string> GetUnspentNftOutputs() => null;
        public override Task<string> CreateAliasOutput() => null;
        public override Task<string> CreateNativeToken() => null;
        public override Task<string> SendNativeToken() => null;
        public override Task<string> PrepareTransaction() => null;
        public override Task<string> MeltNativeToken() => null;
        public override Task<string> BurnNativeToken() => null;
        public override Task<string> GetUnspentTokenOutputs() => null;
        public override Task<string> SignAndSubmitTransaction() => null;
        public override Task<string> DestroyFoundry() => null;
        public override Task<string> ClaimOutputs() => null;
        public override Task<string> GetClaimableOutputs() => null;
        public override Task<IntPtr> CreateNewWallet() => null;
        public override Task<SecureString> RequestNewMnemonic() => null;
        public override Task<bool> StoreMnemonic() => null;
        public override Task<string> CreateNewAccount() => null;
        public override Task<string> GenerateNewAddress() => null;
        public override Task<string> RequestFundsFromFaucet() => null;
        public override Task<string> GetBalance() => null;
        public override Task<string> SyncAccount() => null;
        public override Task<string> Transaction() => null;
        public override Task<string> GetAccountWithAlias() => null;
        public override Task<string> GetAccountIndexes() => null;
        public override Task<string> GetAccountWithIndex() => null;
        public override Task<bool> CloseWallet() => null;
        protected override Task<IntPtr> GetClient(IntPtr walletPtr) => null;
    }
}
