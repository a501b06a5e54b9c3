/*
 * Lets the user get an account token with an email and password. A send always tries registration
 * first; status "1" (HTTP 202) from that call triggers a second request to log in with the same
 * data. On status "0" the body's token is stored in Config and encrypted to disk, the first-run
 * flag is cleared, and the window closes. Controls are kept in static fields so the static token
 * helpers can write to the log and close the window.
 */
using System;
using System.Text.Json;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace sharedClipboard
{
    /// <summary>
    /// Interaction logic for Login.xaml
    /// </summary>
    public partial class Login : Window
    {
        /// <summary>
        /// These statics point at the controls of the most recently built Login, so a second Login
        /// window rebinds them.
        /// </summary>
        static TextBox username;
        static TextBox log;
        static PasswordBox password;

        static Window loginWindow;
        public Login()
        {
            InitializeComponent();
            loginWindow = this;

            log = txtLog;
            username = txtUsername;
            password = txtPassword;

            password.MaxLength = 20;
            password.PasswordChar = '*';
            
            // Only the prompt differs; a send calls register first in both cases.
            if (Config.IsfirstRun())
            {
                log.Text = "Create your account with email and password";
            }
            else
            {
                log.Text = "Login with your email address and password";
            }
        }

        private async void OnClickSend(object sender, RoutedEventArgs e)
        {
            Model.LoginData payload = new Model.LoginData
            {
                login = username.Text,
                password = password.Password,
            };

            log.Text = "Establishing connection to the remote server...";
            string[] response = await Controllers.PostAsync(Config.GetUri("register"), Controllers.ParseJson(payload));
            // Shows the raw status code and body; on success the window closes, and on failure
            // this text stays visible.
            log.Text = "\nResponse status: " + response[0] + "\n" + response[1];
            if (response[0] == "0")
            {
                saveToken(response[1]);
            }
            else if (response[0] == "1")
            {
                log.Text = "Logging in...";
                // The login result replaces the register result; only "0" saves a token, and any
                // other code leaves the response text shown.
                response = await Controllers.PostAsync(Config.GetUri("login"), Controllers.ParseJson(payload));
                log.Text = "\nResponse status: " + response[0] + "\n" + response[1];
                if (response[0] == "0")
                {
                    saveToken(response[1]);
                }
            }
        }

        /// <summary>
        /// Expects the raw JSON body with a "token" property. A parse error is shown in the log and
        /// the window stays open for another try.
        /// </summary>
        private static void saveToken(string token)
        {
            try
            {
                Config.TokenId = JsonSerializer.Deserialize<Model.tokenApiResponse>(token).token;
                EncryptToken();
                loginWindow.Close(); // close login window on success
            }
            catch (Exception ex)
            {
                log.Text = ex.Message;
            }
        }

        /// <summary>
        /// Encrypts whatever is already in Config.TokenId, so that must be set first. Clearing
        /// FirstRun here is what lets the Settings window close without asking to quit.
        /// </summary>
        public static void EncryptToken() // call Tokenizer and pass func from other class
        {
            Tokenizer.EncryptToken(Config.TokenId); // save encrypted token to file
            Config.FirstRun = false;
            Controllers.ShowMessageBox("Token successfully generated");
        }
    }
}
