/*
 * Checks DesCBCTool against fixed DES-CBC Base64 strings: encoding must give each exact string and
 * decoding must give the plain text back, an empty input decodes to null, decoding with a key
 * other than the one used throws a CryptographicException or a subclass of it, and a null key
 * decodes the YOURKEY8 string, so the default behaves as that key.
 */
using System.Security.Cryptography;
using DesCBCHelper;
using Xunit;

namespace Tests
{
    public class DesCBCToolTests
    {
        [Theory]
        [InlineData("hello world", "YOURKEY8", "HilHgs9Suu69RnfdWMbB8A==")]
        [InlineData("payload", "12345678", "5VK/DwVh0hQ=")]
        public void EncodeGivesDesCbcBase64AndDecodeGivesItBack(string plain, string key, string encoded)
        {
            Assert.Equal(encoded, DesCBCTool.Encode(plain, key));
            Assert.Equal(plain, DesCBCTool.Decode(encoded, key));
        }

        [Fact]
        public void DecodeOfNothingIsNullWithTheWrongKeyThrowsAndWithNoKeyUsesTheDefault()
        {
            Assert.Null(DesCBCTool.Decode(string.Empty, "YOURKEY8"));
            Assert.ThrowsAny<CryptographicException>(() => DesCBCTool.Decode("HilHgs9Suu69RnfdWMbB8A==", "12345678"));
            Assert.Equal("hello world", DesCBCTool.Decode("HilHgs9Suu69RnfdWMbB8A==", null));
        }
    }
}
