using System;
using System.IO;
using Xunit;

namespace sharedClipboard.Tests
{
    public class TokenizerTests
    {
        // Jobs "create an account or log in" and "keep the token between runs": an unreadable
        // Data.dat gives no token and must not keep the next token from being saved.
        [Fact]
        public void UnreadableTokenFileIsReplacedByTheNextToken()
        {
            Config.GetUri("get"); // Config's static initialiser reads the token first, as at start
            Tokenizer.EncryptToken("4567cdef");
            // Start with an empty heap, so that no collection finalizes a stream left open below.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            File.WriteAllBytes("Data.dat", new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 });
            Assert.Equal("", Tokenizer.DecryptToken());

            Tokenizer.EncryptToken("0123abcd");
            Assert.Equal("0123abcd", Tokenizer.DecryptToken());
        }
    }
}
