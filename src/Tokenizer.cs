using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.IO;

namespace sharedClipboard
{
    /// <summary>
    /// Keeps the API token in Data.dat, encrypted with DPAPI for the current user. The random
    /// entropy is stored separately in user settings; both are needed to decrypt.
    /// </summary>
    class Tokenizer
    {
        /// <summary>
        /// Sixteen bytes; this array is overwritten in place on every encrypt and replaced on every
        /// decrypt.
        /// </summary>
        static byte[] entropy = new byte[16];

        // Create byte array for additional entropy when using encryptor.
        private static byte[] CreateRandomEntropy()
        {
            // Create a new instance of the RNGCryptoServiceProvider.
            // Fill the array with a random value.
            new RNGCryptoServiceProvider().GetBytes(entropy);
            // The entropy is saved before the file is written; if the write then fails, the stored
            // entropy no longer matches the old Data.dat.
            Config.SaveEntropy(entropy);

            // Return the array.
            return entropy;
        }

        // Entrypoint function for data encryption. Takes buffers as arguments and stream object to write encrypted data.
        private static int EncryptDataToStream(byte[] Buffer, byte[] Entropy, DataProtectionScope Scope, Stream S)
        {
            // ProtectedData rejects empty input, so these checks fail early; an empty token
            // therefore throws, and EncryptToken only logs it.
            if (Buffer == null)
                throw new ArgumentNullException("Buffer");
            if (Buffer.Length <= 0)
                throw new ArgumentException("The buffer length was 0.", "Buffer");
            if (Entropy == null)
                throw new ArgumentNullException("Entropy");
            if (Entropy.Length <= 0)
                throw new ArgumentException("The entropy length was 0.", "Entropy");
            if (S == null)
                throw new ArgumentNullException("S");

            int length = 0;

            // Encrypt the data.
            byte[] encryptedData = ProtectedData.Protect(Buffer, Entropy, Scope);
            // Returns 0 and writes nothing if the stream is not writable.
            if (S.CanWrite && encryptedData != null)
            {
                S.Write(encryptedData, 0, encryptedData.Length);
                length = encryptedData.Length;
            }

            return length;
        }

        // Decryption function. Takes entropy, scope, stream and length as arguments.
        private static byte[] DecryptDataFromStream(byte[] Entropy, DataProtectionScope Scope, Stream S, int Length)
        {
            if (S == null)
                throw new ArgumentNullException("S");
            // An empty Data.dat gives length 0 and throws here, which DecryptToken turns into an
            // empty token.
            if (Length <= 0)
                throw new ArgumentException("The given length was 0.", "Length");
            if (Entropy == null)
                throw new ArgumentNullException("Entropy");
            if (Entropy.Length <= 0)
                throw new ArgumentException("The entropy length was 0.", "Entropy");

            byte[] inBuffer = new byte[Length];
            byte[] outBuffer;

            // Read the encrypted data from the stream and decrypt it.
            if (S.CanRead)
            {
                // A single Read call is relied on to return all Length bytes.
                S.Read(inBuffer, 0, Length);
                outBuffer = ProtectedData.Unprotect(inBuffer, Entropy, Scope);
            }
            else
            {
                throw new IOException("Could not read the stream.");
            }
            return outBuffer;
        }
        /// <summary>
        /// The relative path resolves against the current working directory, not the exe folder.
        /// FileMode.Create truncates any earlier token file.
        /// </summary>
        public static void EncryptToken(string token) // function responsible for token encyrpting.
        {
            try
            {
                byte[] Buffer = System.Text.Encoding.UTF8.GetBytes(token); // convert token to byte array

                entropy = CreateRandomEntropy(); // create random entropy array

                using (FileStream fs = new FileStream("Data.dat", FileMode.Create))
                {
                    EncryptDataToStream(Buffer, entropy, DataProtectionScope.CurrentUser, fs);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("ERROR: " + e.Message);
            }
        }
        /// <summary>
        /// Returns string.Empty on any failure: missing file, bad entropy, or data encrypted by
        /// another user.
        /// </summary>
        public static string DecryptToken()
        {
            try
            {
                using (FileStream fs = new FileStream("Data.dat", FileMode.Open))
                {
                    FileInfo fi = new FileInfo("Data.dat");
                    // The cast assumes the file is under 2 GB; a token file is far smaller.
                    int bytesLength = (int)fi.Length;
                    entropy = Config.ReadEntropy(); // read entropy from app.settings
                    byte[] outBuffer = DecryptDataFromStream(entropy, DataProtectionScope.CurrentUser, fs, bytesLength);

                    return System.Text.Encoding.UTF8.GetString(outBuffer);
                }
            }
            catch (Exception e)
            {
                Console.Write("ERROR: " + e.Message);
                return string.Empty;
            }
        }
    }
}
