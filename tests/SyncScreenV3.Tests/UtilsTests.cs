/*
 * Tests the helpers that the program uses for its log folder size, numeric checks, MD5 digests and
 * the DES decryption of its config. Culture-sensitive formatting is pinned to the invariant
 * culture so that the expected strings hold on any machine.
 */
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Threading;
using SyncScreenV3.Utils;
using Xunit;

namespace SyncScreenV3.Tests
{
    public class UtilsTests
    {
        /// <summary>
        /// The sizes step by 1024 per unit: 1536 is 1.5 × 1024, so it is shown with two decimals as
        /// 1.50K. Sizes under 1024, such as 512, stay whole bytes with B.
        /// </summary>
        [Theory]
        [InlineData(512L, "512B")]
        [InlineData(1536L, "1.50K")]
        [InlineData(3L * 1024 * 1024, "3.00M")]
        [InlineData(5L * 1024 * 1024 * 1024 / 2, "2.50G")]
        [InlineData(1024L * 1024 * 1024 * 1024, "1.00T")]
        public void GetSizeNamesTheLogFolderSizeInItsUnit(long size, string expected)
        {
            // The invariant culture makes the decimal separator a point. The finally block puts
            // the thread's culture back, so later tests on the same thread keep their own.
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                Assert.Equal(expected, ConfigUtils.GetSize(size));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Theory]
        [InlineData("12", true)]
        [InlineData("A12", false)]
        [InlineData("", false)]
        public void IsNumericTakesOnlyAWholeNumber(string text, bool expected)
        {
            Assert.Equal(expected, EncryptUtils.IsNumeric(text));
        }

        [Fact]
        public void ComputeMd5GivesTheDigestInTheAskedCase()
        {
            // The same digest is expected in upper or lower case hex, depending on the flag.
            Assert.Equal("900150983CD24FB0D6963F7D28E17F72", EncryptUtils.ComputeMd5("abc", true));
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", EncryptUtils.ComputeMd5("abc", false));
        }

        [Fact]
        public void DesDecryptReadsAnEncryptedConfigBackIntoJson()
        {
            const string encrypted = "t6EH1HBzc8COCGhTiv3mleoKet0nfQD9kahwjJ6ATRpG1iPBekzB7XY5lFiztW1xhHM9BDqIf8AZ0dBruadxYA==";

            Assert.Equal("{\"SocketIP\":\"127.0.0.1\",\"SocketPort\":9100,\"RevertWindow\":true}", EncryptUtils.DesDecrypt(encrypted));
        }

        [Fact]
        public void DesDecryptFailsOnTextThatIsNoCipher()
        {
            // The first input is not valid Base64, so it fails as a FormatException before any
            // decryption starts. The second is valid Base64 for one eight-byte block, but it is
            // not a valid ciphertext, so it fails with a CryptographicException.
            Assert.Throws<FormatException>(() => EncryptUtils.DesDecrypt("SocketIP=127.0.0.1"));
            Assert.Throws<CryptographicException>(() => EncryptUtils.DesDecrypt(Convert.ToBase64String(new byte[] { 1, 2, 3, 4, 5, 6, 7, 9 })));
        }
    }
}
