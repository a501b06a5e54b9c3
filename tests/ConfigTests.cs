using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace sharedClipboard.Tests
{
    public class ConfigTests
    {
        // Job "set the server address": the setting is written and the four endpoints follow it.
        [Fact]
        public void UriApiWritesSettingAndGetUriBuildsEndpoints()
        {
            string before = Config.UriApi;
            try
            {
                Config.UriApi = "http://server.test";
                Assert.Equal("http://server.test", Properties.Settings.Default.uriApi);
                Assert.Equal("http://server.test/api/v1/content/get", Config.GetUri("get"));
                Assert.Equal("http://server.test/api/v1/content/store", Config.GetUri("post"));
                Assert.Equal("http://server.test/api/v1/user/register", Config.GetUri("register"));
                Assert.Equal("http://server.test/api/v1/user/login", Config.GetUri("login"));
                Assert.Equal("", Config.GetUri("delete"));
            }
            finally
            {
                Config.UriApi = before;
            }
        }
    }
}
