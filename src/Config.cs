/*
 * Holds the app-wide connection state: the API base address and first-run flag loaded from user
 * settings, and the account token decrypted by Tokenizer when the type is first used. GetUri joins
 * the base address to one fixed path per request kind, and every window builds its requests
 * through it. The setters write through to the in-memory user settings, but only SaveEntropy saves
 * to disk itself; the other values are saved when the Settings window closes.
 */
using System;
using System.Windows.Annotations.Storage;

namespace sharedClipboard
{
    class Config
    {
        public static string TokenId
        {
            get { return tokenId; }
            set { tokenId = value; }
        }

        public static string UriApi
        {
            get { return uriApi; }
            // Updates both the cached field and the setting, so later GetUri calls use the new
            // base at once even before the settings are saved.
            set { uriApi = value; Properties.Settings.Default.uriApi = value; }
        }
        public static bool IsfirstRun()
        {
            return firstRun;
        }
        /// <summary>
        /// Write-only; reads go through IsfirstRun. Login clears it after a token is stored.
        /// </summary>
        public static bool FirstRun { set { firstRun = value; Properties.Settings.Default.firstRun = value; } }

        static string uriApi = Properties.Settings.Default.uriApi;
        static bool firstRun = Properties.Settings.Default.firstRun;

        static readonly string uriGet = "/api/v1/content/get";
        static readonly string uriPost = "/api/v1/content/store";
        static readonly string uriRegister = "/api/v1/user/register";
        static readonly string uriLogin = "/api/v1/user/login";

        /// <summary>
        /// Runs once when the type initializes; DecryptToken returns an empty string on any
        /// failure, so TokenId is empty rather than null when no token file exists.
        /// </summary>
        static string tokenId = Tokenizer.DecryptToken();
        /// <summary>
        /// The base is joined to the path with nothing in between, so a base ending in "/" gives a
        /// double slash. Any type other than the four known ones returns an empty string.
        /// </summary>
        public static string GetUri(string type)
        {
            string uri = string.Empty;
            switch (type)
            {
                case "get":
                    uri = uriApi + uriGet;
                    break;
                case "post":
                    uri = uriApi + uriPost;
                    break;
                case "register":
                    uri = uriApi + uriRegister;
                    break;
                case "login":
                    uri = uriApi + uriLogin;
                    break;
                default:
                    break;
            }
            return uri;
        }

        public static void SaveEntropy(byte[] entropy)
        {
            // Saved immediately, because the entropy must match the token file that Tokenizer
            // writes right after this call.
            Properties.Settings.Default.entropy = Convert.ToBase64String(entropy); // convert entropy to base64 string
            Properties.Settings.Default.Save();
        }
        public static byte[] ReadEntropy()
        {
            // A stored value that isn't valid base64 makes FromBase64String throw; DecryptToken
            // catches that and yields an empty token.
            return Convert.FromBase64String(Properties.Settings.Default.entropy); // convert entropy to byte array
        }
    }
}
