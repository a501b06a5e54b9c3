/*
 * Defines the JSON shapes sent to and read from the server. Property names are lowercase so that
 * they match the wire names under the default case-sensitive deserializer and under the camelCase
 * policy used for request bodies. A property missing from a response stays null.
 */
namespace sharedClipboard
{
    class Model
    {
        public struct tokenApiResponse
        {
            public string token { get; set; }
        }
        public struct clipboardApiResponse
        {
            public string type { get; set; }
            public string content { get; set; }
        }
        public struct errorResponse
        {
            public string message { get; set; }
        }
        public struct LoginData
        {
            public string login { get; set; }
            public string password { get; set; }
        }
        public struct PostData
        {
            public string token { get; set; }
            public string content {  get; set; } 
        }
    }
}
