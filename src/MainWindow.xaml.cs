using System;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Text.Json;
using System.Windows.Interop;
using System.Windows.Navigation;

namespace sharedClipboard
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        private static TextBlock txtUri;
        private static TextBlock txtUriPost;
        private static TextBlock txtBlock;
        private static TextBlock username;

        public MainWindow()
        {
            InitializeComponent();

            txtBlock = txtBlockMain;
            username = txtBoxUsername;
            txtUri = txtBoxUri;
            txtUriPost = txtBoxUriPost;
            var progress = progressBar;
            
            // The settings dialog is modal, so the labels below show values after any login done
            // there.
            if(Config.IsfirstRun()) // on first run open window
            {
                Controllers.OpenSettingsWindow();
            }
            
                txtBlock.Text = "Zabawa z serwerkiem Misiora :)\n";
                txtUri.Text = "GET: " + Config.GetUri("get");
                txtUriPost.Text = "POST: " + Config.GetUri("post");
                username.Text = Config.TokenId;
        }
        private void ClearWindow(object sender, RoutedEventArgs e)
        {
            txtBlock.Text = string.Empty; // clear text from main window
            txtBlock.Foreground = Brushes.White; // set default color
        }
        private void OnClickSettings(object sender, RoutedEventArgs e)
        {
            Controllers.OpenSettingsWindow();
            // Unlike the constructor, these labels drop the "GET:"/"POST:" prefixes.
            txtUri.Text = Config.GetUri("get");
            txtUriPost.Text = Config.GetUri("post");
            username.Text = Config.TokenId;
        }

        /// <summary>
        /// Times 49 sequential GETs. TimeSpan.Milliseconds is only the 0-999 part, so a 1.2 s
        /// request records 200; TotalMilliseconds would give the full value.
        /// </summary>
        private async void OnClickSpeedTest(object sender, RoutedEventArgs e)
        {
            // Size 49 sets the number of requests.
            int[] test = new int[49];
            int testLength = test.Length;
            progressBar.Visibility = Visibility.Visible;
            txtBlock.Foreground = Brushes.White; // set default color

            txtBlock.Text = "\nLet the madness begins :)\n";
            for (int i = 0; i < testLength; i++)
            {
                DateTime time = DateTime.Now;
                // Each response is ignored; failed requests are timed the same as successful ones.
                string[] responseStatus = await Controllers.GetStringAsync(Config.GetUri("get"), "?token=" + Config.TokenId);
                TimeSpan requestTime = DateTime.Now - time;
                test[i] = requestTime.Milliseconds;
                txtBlock.Text = string.Format("Current time: {0} ms", requestTime.Milliseconds);

                // The counter reads i+2 out of 50, so the first request already shows 2/50 (4%)
                // and the last one shows 50/50 (100%).
                double percentage = Math.Round((float)(i + 2) / (float)(testLength + 1) * 100F, 0);
                progressBar.Value = percentage;
                txtBlockProgress.Text = string.Format("{0} / {1}", (i + 2), (testLength + 1));
            }
            // Min, Max and Average are safe because the array is never empty.
            txtBlock.Text = "\nSpeed test finished!\n" +
                            string.Format("Best time: {0}\n", test.Min()) +
                            string.Format("Worst time: {0}\n", test.Max()) +
                            string.Format("Avarage time: {0}\n", Math.Round((double)test.Average(), 2)) +
                            "Thank you for participating.\n";
            progressBar.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Any failure is reported by PostAsync in its result, not thrown, so the catch rarely
        /// runs, and the result status is not checked.
        /// </summary>
        private async void OnClickSend(object sender, RoutedEventArgs e)
        {
            txtBlock.Foreground = Brushes.White; // set default color
            txtBlock.Text = "\nTrwa wysyłanie danych...\n";

            Model.PostData payload = new Model.PostData
            {
                token = Config.TokenId,
                content = Controllers.GetFromClipboard(),
            };
            DateTime time = DateTime.Now;
            try
            {
                string[] response = await Controllers.PostAsync(Config.GetUri("post"), Controllers.ParseJson(payload));
                TimeSpan requestTime = DateTime.Now - time;
                // The time is in milliseconds within the second only, as in the speed test.
                txtBlock.Text += string.Format("Request completed at {0} in {1} ms\n", DateTime.Now, requestTime.Milliseconds);
            }
            catch (Exception ex)
            {
                txtBlock.Foreground = Brushes.Red;
                txtBlock.Text = ex.Message;
            }
        }
        private async void OnClickGet(object sender, RoutedEventArgs e)
        {
            txtBlock.Foreground = Brushes.White;
            txtBlock.Text = "\nTrwa pobieranie danych...\n";
            DateTime time = DateTime.Now;
            try
            {
                string[] response = await Controllers.GetStringAsync(Config.GetUri("get"), "?token="+Config.TokenId);
                TimeSpan requestTime = DateTime.Now - time;

                // A 200 body must be JSON with a "content" property; anything else throws into the
                // catch below.
                if (response[0] == "0") // success 200ok
                {
                    Model.clipboardApiResponse dataResponse = JsonSerializer.Deserialize<Model.clipboardApiResponse>(response[1]);
                    txtBlock.Text = "Serwer response: \n" + dataResponse.content + "\n" + String.Format("Request completed at {0} in {1} ms\n", DateTime.Now, requestTime.Milliseconds);
                }
                else if (response[0] == "1") //204no content 
                {
                    txtBlock.Text = "No clipboard content available";
                }
                else
                {
                    // The error path expects a JSON "message"; a transport failure returns plain
                    // text here, which throws into the catch.
                    Model.errorResponse dataResponse = JsonSerializer.Deserialize<Model.errorResponse>(response[1]);
                    txtBlock.Foreground = Brushes.Red;
                    txtBlock.Text = "Error: " + dataResponse.message; // response from server
                }
            } 
            catch (Exception ex)
            {
                // The catch appends to the existing text and leaves the colour unchanged.
                txtBlock.Text += ex.Message;
            }
        }
        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Opens the link through the shell with the default handler for the URL.
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }
    }
}
