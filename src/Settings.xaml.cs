/*
 * Lets the user set the API base address and get an account token through the Login window. The
 * token label shows the current token, or a prompt on first run. Closing the window saves all user
 * settings; during first run the user must either confirm quitting the app or stay in the window,
 * so the main window only continues once a token has been stored.
 */
using System.Windows;
using System.Windows.Controls;

namespace sharedClipboard
{
    /// <summary>
    /// Interaction logic for Settings.xaml
    /// </summary>
    public partial class Settings : Window
    {
        static TextBlock txtToken;
        static TextBox txtIp;
        public Settings()
        {
            InitializeComponent();
            txtIp = txtBoxIpDomain;
            txtToken = txtBoxToken;
            txtIp.Text = Config.UriApi;
            // The first-run flag, not whether TokenId is empty, decides what the label shows.
            if (!Config.IsfirstRun())
            {
                
                txtToken.Text = Config.TokenId;
            }
            else
            {
                txtToken.Text = "Login or create account";
            }
        }

        /// <summary>
        /// During first run, Yes shuts the app down and No cancels the close; once Login has
        /// cleared the flag, closing goes straight to saving.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            if (Config.IsfirstRun())
            {
                MessageBoxResult dialogResult = Controllers.OpenDialogBox("Do you want to quit?", "Confirmation", MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (dialogResult == MessageBoxResult.Yes)
                {
                    Application.Current.Shutdown();
                }
                else
                {
                    e.Cancel = true;
                }
            }
            // Runs on every close attempt, including a cancelled one, and persists uriApi and
            // firstRun, which their setters only changed in memory.
            Properties.Settings.Default.Save();
        }
        /// <summary>
        /// After first run a confirmation comes first; the label then shows TokenId, which is
        /// unchanged if Login was closed without success. On first run the label keeps its prompt
        /// until a token exists.
        /// </summary>
        private void OnClickNewToken(object sender, RoutedEventArgs e)
        {
            if (!Config.IsfirstRun())
            {
                MessageBoxResult dialogResult = Controllers.OpenDialogBox("Do you really want to change current token?", "Change token request", MessageBoxButton.YesNo, MessageBoxImage.Exclamation);
                switch (dialogResult)
                {
                    case MessageBoxResult.Yes:
                        Controllers.OpenLoginWindow();
                        txtToken.Text = Config.TokenId;
                        break;
                    case MessageBoxResult.No:
                        break;
                }
            }
            else
            {
                Controllers.OpenLoginWindow();
                if (Config.TokenId != string.Empty)
                {
                    txtToken.Text = Config.TokenId;
                }
            }
        }

        private void OnClickChangeIpDomain(object sender, RoutedEventArgs e)
        {
            // Stored as typed; the main window's endpoint labels refresh when this dialog closes.
            Config.UriApi = txtIp.Text;
            MessageBox.Show("Successfully changed IP / Domain", "Success");
        }
    }
}
