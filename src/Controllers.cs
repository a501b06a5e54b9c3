/*
 * Provides the static helpers the windows share: HTTP calls, clipboard read, JSON bodies, modal
 * windows and message boxes. Both HTTP helpers return a two-element array of a status code string
 * and a text body instead of throwing, and callers branch on the code: "0" is success, "1" is a
 * second accepted outcome, and anything else is failure. All requests go through one HttpClient
 * held for the life of the process.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace sharedClipboard
{
    class Controllers
    {
        /// <summary>
        /// One client is shared by every request from every window, rather than a new one per call.
        /// </summary>
        static readonly HttpClient client = new HttpClient();

        /// <summary>
        /// The payload is appended to the URI as-is, so the caller passes a ready query such as
        /// "?token=...". 200 gives "0" with the body, 204 gives "1" with an empty body, any other
        /// status gives "2" with the body, and an exception gives "2" with its message.
        /// </summary>
        public static async Task<string[]> GetStringAsync(string uri, string payload)
        {
            string[] returnData = new string[2];
            try
            {
                HttpResponseMessage response = await client.GetAsync(uri + payload);
                    if(response.StatusCode == HttpStatusCode.OK)
                    {
                        returnData[0] = "0";
                        returnData[1] = await response.Content.ReadAsStringAsync();
                    }
                    else if (response.StatusCode == HttpStatusCode.NoContent)
                {
                        returnData[0] = "1";
                        returnData[1] = "";
                }
                    else
                    {
                        returnData[0] = "2";
                        returnData[1] = await response.Content.ReadAsStringAsync();
                    }
               
            }
            catch (Exception ex)
            {
                returnData[0] = "2";
                returnData[1] = "try-catch exeption: " + ex.Message;
            }

            return returnData;
        }
        /// <summary>
        /// 200 and 201 give "0", 202 gives "1", and any other status, 204 included, gives "2". An
        /// exception gives "error", which callers that only test for "0" and "1" handle as a
        /// failure.
        /// </summary>
        public static async Task<string[]> PostAsync(string uri, StringContent jsonContent)
        {
            string[] returnData = new string[2];
            try
            {
                HttpResponseMessage response = await client.PostAsync(uri, jsonContent);
                // The body is read before the status check so that failed requests also return the
                // server's text.
                string responseData = await response.Content.ReadAsStringAsync(); // await response from provided api to send as error message if exists

                if ((int)response.StatusCode <= 201)
                {
                    returnData[0] = "0";
                    returnData[1] = responseData;
                }
                else if ((int)response.StatusCode == 202)
                {
                    returnData[0] = "1";
                    returnData[1] = responseData;
                }
                else
                {
                    returnData[0] = "2";
                    returnData[1] = responseData;
                }
            }
            catch (Exception ex)
            {
                returnData[0] = "error";
                returnData[1] = ex.Message;
            }
            return returnData;
        }
        /// <summary>
        /// Clipboard.GetText returns an empty string when the clipboard holds no text, so the
        /// caller sends empty content then.
        /// </summary>
        public static string GetFromClipboard()
        {
            return System.Windows.Clipboard.GetText();
        }

        /// <summary>
        /// The Model types already use lowercase names, so camelCase leaves them unchanged: a
        /// LoginData becomes {"login": ..., "password": ...}, indented, sent as UTF-8 JSON.
        /// </summary>
        public static StringContent ParseJson(object obj)
        {
            var options = new JsonSerializerOptions
            {
                PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
                WriteIndented = true
            }; 
            return new StringContent(JsonSerializer.Serialize(obj, options), Encoding.UTF8, "application/json");
        }

        /// <summary>
        /// ShowDialog blocks until the window closes, so a caller can read Config right after this
        /// returns.
        /// </summary>
        public static void OpenSettingsWindow()
        {
            Settings settingsWindow = new Settings();
            settingsWindow.ShowDialog();
            
        }
        public static void OpenLoginWindow()
        {
            Login loginWindow  = new Login();
            loginWindow.ShowDialog();
        }
        public static MessageBoxResult OpenDialogBox(string text, string title, MessageBoxButton button, MessageBoxImage icon)
        {
            return MessageBox.Show(text, title, button, icon);
        }
        public static void ShowMessageBox(string text)
        {
            MessageBox.Show(text);
        }
    }
}
