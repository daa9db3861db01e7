/*
 * Gathers small shared helpers: lenient number parsing, hex-to-text decoding, hand-built JSON for
 * string dictionaries, a chainable token descriptor serialized with Newtonsoft, image downloading,
 * and SecureString conversions. DisplayMnemonic ties these together by reading the wallet's secure
 * mnemonic, turning it into plain text through Security.Insecure, and blanking the field after ten
 * seconds. ImageDisplay starts its download through Downloader.GetImage and owns the texture it
 * creates.
 */
using System;
using UnityEngine;
using Tangle.Ledger.Wallet;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;
using System.Security;
using System.Linq;
using System.Runtime.InteropServices;
using System.Collections;
using UnityEngine.Networking;

namespace Tangle.Utilities
{
    public static class Convert
    {
        /// <summary>
        /// A failed parse returns 0, so to the caller a bad input looks the same as a parsed zero.
        /// </summary>
        public static ulong ToUlong(string value)
        {
            ulong result;
            if (ulong.TryParse(value, out result))
            {
                return result;
            }
            return 0;
        }
        /// <summary>
        /// Unlike the unsigned parsers, a failed parse returns -1 rather than 0; a parsed "-1"
        /// returns the same value.
        /// </summary>
        public static int ToInt(string value)
        {
            int result;
            if (int.TryParse(value, out result))
            {
                return result;
            }
            return -1;
        }
        public static uint ToUint(string value)
        {
            uint result;
            if (uint.TryParse(value, out result))
            {
                return result;
            }
            return 0;
        }

        /// <summary>
        /// Decodes hex text into bytes two digits at a time and reads those bytes as UTF-8. The
        /// prefix check is case-insensitive. For example, "0x416" loses its prefix, is padded to
        /// "0416" and becomes bytes 0x04 and 0x16. A non-hex digit makes Convert.ToByte throw a
        /// FormatException.
        /// </summary>
        public static System.String FromHexString(string hexString)
        {
            // Handle hex strings that start with 0x
            if (hexString.ToLower().StartsWith("0x"))
                hexString = hexString.Substring(2);

            // Check for odd length hex strings and pad with a leading zero
            if (hexString.Length % 2 != 0)
                hexString = "0" + hexString;

            int numberChars = hexString.Length;
            byte[] bytes = new byte[numberChars / 2];
            for (int i = 0; i < numberChars; i += 2)
            {
                bytes[i / 2] = System.Convert.ToByte(hexString.Substring(i, 2), 16);
            }
            return System.Text.Encoding.UTF8.GetString(bytes);
        }
    }

    public class DictionaryEvent : UnityEvent<Dictionary<string, string>> { }
    #region MNEMONIC
    /// <summary>
    /// Displays a mnemonic for a fixed amount of time. For use on developer features only.
    /// </summary>
    public class DisplayMnemonic : MonoBehaviour
    {
        public WalletBase _wallet;
        public TMP_InputField mnemonic;
        /// <summary>
        /// Cancelling the pending hide first makes each Show restart the full ten seconds, so an
        /// older timer cannot clear the new text early. Invoke finds HideMnemonic by name, so
        /// renaming that method stops the hide.
        /// </summary>
        public void Show()
        {
            CancelInvoke("HideMnemonic");
            mnemonic.text = Security.Insecure(_wallet.SecureMnemonic);
            Invoke("HideMnemonic", 10);
        }

        public void HideMnemonic()
        {
            mnemonic.text = "";
        }
    }
    #endregion

    #region DOWNLOADER
    /// <summary>
    /// Classes that help download things from the network.
    /// </summary>
    public static class Downloader
    {
        public static UnityWebRequestAsyncOperation GetImage(string url)
        {
            return UnityWebRequestTexture.GetTexture(url).SendWebRequest();
        }
    }
    #endregion

    #region IMAGE
    /// <summary>
    /// Downloads an image and displays it in a RawImage component.
    /// </summary>
    [RequireComponent(typeof(RawImage))]
    public class ImageDisplay : MonoBehaviour
    {
        [SerializeField] protected string _url = "";
        protected RawImage _image;
        private Texture2D _downloaded;
        /// <summary>
        /// This runs on every enable, so re-enabling the object downloads the image again.
        /// </summary>
        protected virtual void OnEnable()
        {
            _image = GetComponent<RawImage>();
            StartCoroutine(DownloadImage(_url));
        }
        private IEnumerator DownloadImage(string url)
        {
            var request = Downloader.GetImage(_url);
            yield return request;
            if (request.webRequest.result == UnityWebRequest.Result.Success)
            {
                var texture = DownloadHandlerTexture.GetContent(request.webRequest);
                // The previous texture is destroyed before it is replaced, because a texture
                // created at runtime is not freed just by dropping the reference.
                if (_downloaded != null)
                    Destroy(_downloaded);
                _downloaded = texture;
                GetComponent<RawImage>().texture = texture;
            }
            else
                Debug.LogError("Failed to download image: " + request.webRequest.error);
            // The request is disposed on both the success and failure paths, after the texture has
            // been taken from its handler.
            request.webRequest.Dispose();
        }
    }
    #endregion

    /// <summary>
    /// Describes a token and serializes it to JSON. Each setter returns the same instance so calls
    /// can be chained, for example new IRC30Token().SetName(n).SetSymbol(s).ToJson().
    /// </summary>
    public class IRC30Token
    {
        // required
        public readonly string standard = "IRC30"; // must be IRC30
        public string name;
        public string description; // (optional
        public string symbol;
        public uint decimals;
        public string url;
        public string logoUrl;
        public string logo;
        public IRC30Token SetName(string name)
        {

            this.name = name;
            return this;
        }
        public IRC30Token SetDescription(string description)
        {
            this.description = description;
            return this;
        }
        public IRC30Token SetSymbol(string symbol)
        {
            this.symbol = symbol;
            return this;
        }
        public IRC30Token SetDecimals(uint decimals)
        {
            this.decimals = decimals;
            return this;
        }
        public IRC30Token SetUrl(string url)
        {
            this.url = url;
            return this;
        }
        public IRC30Token SetLogoUrl(string logoUrl)
        {
            this.logoUrl = logoUrl;
            return this;
        }
        public IRC30Token SetLogo(string logo)
        {
            this.logo = logo;
            return this;
        }

        public string ToJson()
        {
            return JsonConvert.SerializeObject(this);
        }
    }
    public static class Json
    {
        /// <summary>
        /// Keys and values are written as escaped JSON strings.
        /// </summary>
        public static string ToJson(Dictionary<string, string> d)
        {
            string s = "{\n";
            foreach (KeyValuePair<string, string> pair in d)
            {
                s += JsonConvert.ToString(pair.Key) + ":" + JsonConvert.ToString(pair.Value) + ",\n";
            }
            s = s.TrimEnd(',', '\n') + "\n}";
            return s;
        }
        /// <summary>
        /// Joins the per-dictionary output the same way. Each item ends in a closing brace, so
        /// TrimEnd strips only the trailing separator, and an empty list gives "[\n]".
        /// </summary>
        public static string ToJson(List<Dictionary<string, string>> l)
        {
            string s = "[\n";
            foreach (var d in l)
            {
                s += ToJson(d) + ",\n";
            }
            s = s.TrimEnd(',', '\n') + "\n]";
            return s;
        }
        /// <summary>
        /// Writes one line per entry, formatting each key and value through its ToString.
        /// </summary>
        public static void LogDictionary<T, U>(Dictionary<T, U> dictionary)
        {
            string logMessage = "Dictionary Contents:\n";

            foreach (KeyValuePair<T, U> pair in dictionary)
            {
                logMessage += string.Format("Key: {0}, Value: {1}\n", pair.Key, pair.Value);
            }

            Debug.Log(logMessage);
        }
    }

    #region SECURITY
    /// <summary>
    /// This class is used to securely handle data in memory.
    /// Function to convert string to SecureString
    /// </summary>
    public static class Security
    {
        /// <summary>
        /// Copies the phrase character by character, then marks the result read-only so any later
        /// AppendChar call throws an InvalidOperationException.
        /// </summary>
        public static SecureString Secure(string phrase)
        {
            var toret = new SecureString();
            try
            {
                foreach (var c in phrase)

                    toret.AppendChar(c);
                toret.MakeReadOnly();
            }
            finally
            {
                Array.Clear(phrase.ToCharArray(), 0, phrase.Length);
            }

            return toret;
        }

        // this will convert back to string for ui display;
        public static string Insecure(SecureString incomingPhrase)
        {

            // Handle null or empty SecureString gracefully
            if (incomingPhrase == null || incomingPhrase.Length == 0)
            {
                // A null or empty input is logged and returns a fixed error text instead of
                // throwing, so callers such as DisplayMnemonic display that text.
                Debug.LogError("[Security.Insecure] ERROR: securePhrase is empty;");
                return "SecureString Error";
            }

            IntPtr unmanicPointer = IntPtr.Zero;
            try
            {
                // The phrase is copied into unmanaged BSTR memory and then into a managed string.
                // The finally block zeroes and frees the BSTR even if the copy throws, and it
                // still runs after the return.
                unmanicPointer = Marshal.SecureStringToBSTR(incomingPhrase);
                return Marshal.PtrToStringBSTR(unmanicPointer);

            }
            finally
            {
                // Securely erase the unmanaged memory
                if (unmanicPointer != IntPtr.Zero)
                    Marshal.ZeroFreeBSTR(unmanicPointer);
            }
        }

        #region CLEAR_MEMORY_OF_UNSAFE_STRINGS
        // clean out a dictionary of secure strings
        public static void ClearDictionary<T1, T2>(ref Dictionary<T1, T2> dic)
        {

            // Removes every entry; the caller's variable keeps pointing at the same, now empty,
            // dictionary.
            dic.Clear();
        }

        #endregion
    }
    #endregion
}
