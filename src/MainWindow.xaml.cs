/*
 * Runs the main window: it sends the clipboard text to the server, fetches the stored content
 * back, times a series of fetches, and shows the endpoints and current token. On a first run the
 * constructor opens the Settings dialog modally before filling its labels, so they show the values
 * left by account setup. Every request reads Config.TokenId and Config.GetUri at click time, so
 * changes made in Settings apply to the next request.
 */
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
        /// <summary>
        /// Static copies of this window's controls, set in the constructor and used by every
        /// handler.
        /// </summary>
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
            
            // ShowDialog blocks the constructor until Settings closes; closing it during first run
            // either shuts the app down or is cancelled.
            if(Config.IsfirstRun()) // on first run open window
            {
                Controllers.OpenSettingsWindow();
            }
            
                txtBlock.Text = "Zabawa z serwerkiem Misiora :)\n";
                txtUri.Text = "GET: " + Config.GetUri("get");
                txtUriPost.Text = "POST: " + Config.GetUri("post");
                // Shows the token itself, which is empty if no token could be decrypted.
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
            // Refreshed after the modal dialog returns because the base address or token may have
            // changed there.
            txtUri.Text = "GET: " + Config.GetUri("get");
            txtUriPost.Text = "POST: " + Config.GetUri("post");
            username.Text = Config.TokenId;
        }

        /// <summary>
        /// Times 49 sequential GETs, each in whole milliseconds.
        /// </summary>
        private async void OnClickSpeedTest(object sender, RoutedEventArgs e)
        {
            // One slot per request; the length sets both the loop count and the "of 49" shown to
            // the user.
            int[] test = new int[49];
            int testLength = test.Length;
            progressBar.Visibility = Visibility.Visible;
            txtBlock.Foreground = Brushes.White; // set default color

            txtBlock.Text = "\nLet the madness begins :)\n";
            for (int i = 0; i < testLength; i++)
            {
                DateTime time = DateTime.Now;
                // The result is not inspected, so failed requests are timed the same as successful
                // ones.
                string[] responseStatus = await Controllers.GetStringAsync(Config.GetUri("get"), "?token=" + Config.TokenId);
                TimeSpan requestTime = DateTime.Now - time;
                // The cast truncates: 12.9 ms is stored as 12.
                test[i] = (int)requestTime.TotalMilliseconds;
                txtBlock.Text = string.Format("Current time: {0} ms", test[i]);

                // The counter reads i+1 out of 49: 1/49 after the first request, 49/49 (100%)
                // after the last.
                double percentage = Math.Round((float)(i + 1) / testLength * 100F, 0);
                // For example, after the 25th request i is 24, so 25 / 49 * 100 = 51.02, which
                // rounds to 51.
                progressBar.Value = percentage;
                txtBlockProgress.Text = string.Format("{0} / {1}", (i + 1), testLength);
            }
            // Min, Max and Average cover all 49 samples; the average is rounded to two decimals,
            // so an average of 40.333 ms shows as 40.33.
            txtBlock.Text = "\nSpeed test finished!\n" +
                            string.Format("Best time: {0}\n", test.Min()) +
                            string.Format("Worst time: {0}\n", test.Max()) +
                            string.Format("Avarage time: {0}\n", Math.Round(test.Average(), 2)) +
                            "Thank you for participating.\n";
            progressBar.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Any failure is reported by PostAsync in its result, not thrown, so the catch rarely
        /// runs; a refused store or an unreachable server shows the result's message in red.
        /// </summary>
        private async void OnClickSend(object sender, RoutedEventArgs e)
        {
            txtBlock.Foreground = Brushes.White; // set default color
            txtBlock.Text = "\nTrwa wysyłanie danych...\n";

            // Empty clipboard text is still sent, as empty content.
            Model.PostData payload = new Model.PostData
            {
                token = Config.TokenId,
                content = Controllers.GetFromClipboard(),
            };
            // The measured time also covers building the JSON body, since ParseJson runs inside
            // the timed call.
            DateTime time = DateTime.Now;
            try
            {
                string[] response = await Controllers.PostAsync(Config.GetUri("post"), Controllers.ParseJson(payload));
                TimeSpan requestTime = DateTime.Now - time;
                // "1" is HTTP 202 from PostAsync and counts as success; the timing line is
                // appended to the status text rather than replacing it.
                if (response[0] == "0" || response[0] == "1")
                {
                    txtBlock.Text += string.Format("Request completed at {0} in {1} ms\n", DateTime.Now, (int)requestTime.TotalMilliseconds);
                }
                else
                {
                    txtBlock.Foreground = Brushes.Red;
                    // Shows the server's body, or the exception message when PostAsync caught one.
                    txtBlock.Text = response[1];
                }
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

                // A 200 body must be JSON with a "content" property; if it isn't, the outer catch
                // appends the parse error.
                if (response[0] == "0") // success 200ok
                {
                    Model.clipboardApiResponse dataResponse = JsonSerializer.Deserialize<Model.clipboardApiResponse>(response[1]);
                    txtBlock.Text = "Serwer response: \n" + dataResponse.content + "\n" + String.Format("Request completed at {0} in {1} ms\n", DateTime.Now, (int)requestTime.TotalMilliseconds);
                }
                else if (response[0] == "1") //204no content 
                {
                    // Reached on HTTP 204, which GetStringAsync reports as "1" with an empty body.
                    txtBlock.Text = "No clipboard content available";
                }
                else
                {
                    // The error path expects a JSON "message"; a transport failure returns plain
                    // text, which is shown as the message itself.
                    Model.errorResponse dataResponse;
                    try { dataResponse = JsonSerializer.Deserialize<Model.errorResponse>(response[1]); }
                    catch (JsonException) { dataResponse = new Model.errorResponse { message = response[1] }; }
                    txtBlock.Foreground = Brushes.Red;
                    txtBlock.Text = "Error: " + dataResponse.message; // response from server
                }
            } 
            catch (Exception ex)
            {
                // Appends to the current text and keeps its color, unlike the red error paths
                // above.
                txtBlock.Text += ex.Message;
            }
        }
        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Marking the event handled stops WPF from also navigating to the link.
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }
    }
}
