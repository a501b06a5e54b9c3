using System;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading.Tasks;
using Xunit;

namespace sharedClipboard.Tests
{
    /// <summary>
    /// Runs the account and clipboard jobs against stubs/ApiServer on a free loopback port,
    /// calling Controllers the way Login.OnClickSend and MainWindow do.
    /// </summary>
    public class ApiTests : IDisposable
    {
        readonly ApiServer.Server server;
        readonly string uriBefore = Config.UriApi;

        public ApiTests()
        {
            string address = "http://localhost:" + FreePort();
            server = new ApiServer.Server(address + "/");
            server.Start();
            Config.UriApi = address;
        }

        public void Dispose()
        {
            server.Stop();
            Config.UriApi = uriBefore;
        }

        static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        static Task<string[]> Post(string type, object payload)
        {
            return Controllers.PostAsync(Config.GetUri(type), Controllers.ParseJson(payload));
        }

        static Task<string[]> Get(string token)
        {
            return Controllers.GetStringAsync(Config.GetUri("get"), "?token=" + token);
        }

        static string Token(string[] response)
        {
            return JsonSerializer.Deserialize<Model.tokenApiResponse>(response[1]).token;
        }

        // Job "create an account or log in": register, then 202 -> login.
        [Fact]
        public async Task RegisterThenLogin()
        {
            var account = new Model.LoginData { login = "ann@example.com", password = "secret" };
            string[] response = await Post("register", account);
            Assert.Equal("0", response[0]);
            Assert.False(string.IsNullOrEmpty(Token(response)));

            Assert.Equal("1", (await Post("register", account))[0]);
            response = await Post("login", account);
            Assert.Equal("0", response[0]);
            Assert.False(string.IsNullOrEmpty(Token(response)));

            Assert.Equal("2", (await Post("login", new Model.LoginData { login = account.login, password = "wrong" }))[0]);
            Assert.Equal("2", (await Post("register", new Model.LoginData { login = "", password = "secret" }))[0]);
        }

        // Jobs "send the clipboard" and "get the shared clipboard", across two tokens of one user.
        [Fact]
        public async Task StoreThenGetSharedClipboard()
        {
            var account = new Model.LoginData { login = "bob@example.com", password = "secret" };
            string first = Token(await Post("register", account));
            string second = Token(await Post("login", account));

            Assert.Equal("1", (await Get(first))[0]);
            Assert.Equal("0", (await Post("post", new Model.PostData { token = first, content = "zażółć 1 2 3" }))[0]);
            string[] response = await Get(second);
            Assert.Equal("0", response[0]);
            Assert.Equal("zażółć 1 2 3", JsonSerializer.Deserialize<Model.clipboardApiResponse>(response[1]).content);

            response = await Get("0123abcd");
            Assert.Equal("2", response[0]);
            Assert.False(string.IsNullOrEmpty(JsonSerializer.Deserialize<Model.errorResponse>(response[1]).message));
        }

        [Fact]
        public async Task NoServerAtTheAddress()
        {
            Config.UriApi = "http://localhost:" + FreePort();
            Assert.Equal("2", (await Get("0123abcd"))[0]);
            Assert.Equal("error", (await Post("post", new Model.PostData { token = "0123abcd", content = "x" }))[0]);
        }
    }
}
