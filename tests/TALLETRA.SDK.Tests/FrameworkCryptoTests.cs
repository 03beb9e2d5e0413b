/*
 * Checks the static Crypto helpers end to end. Generated RSA and Ri key strings feed the matching
 * encrypt and decrypt calls, and signatures are added to XML with the private key and then
 * verified with the public key, yielding a SignatureStatus.
 */
using System.Security.Cryptography;
using System.Text;
using TORSATRA.Framework;
using Xunit;

namespace TORSATRA.Tests
{
    public class FrameworkCryptoTests
    {
        [Fact]
        public void KeysEncryptionHashAndSignatureWorkTogether()
        {
            string publicKey, privateKey, riKey, riIv;
            Crypto.GenerateRsaKeys(out publicKey, out privateKey);
            Crypto.GenerateRiKeys(out riKey, out riIv);
            // The public key string is parsed as RSA key XML by FromXmlString, which is how its
            // 2048-bit size is checked.
            RSACryptoServiceProvider key = new RSACryptoServiceProvider();
            key.FromXmlString(publicKey);
            Assert.Equal(2048, key.KeySize);
            // 70 characters are 140 UTF-16 bytes: two RSA blocks.
            string text = new string('x', 60) + "Grüße 0123";

            // Text that includes non-ASCII characters must come back unchanged from both the RSA
            // and Ri round trips.
            Assert.Equal(text, Crypto.RsaDecrypt(Crypto.RsaEncrypt(text, publicKey), privateKey));
            Assert.Equal(text, Crypto.RiDecrypt(Crypto.RiEncrypt(text, riKey, riIv), riKey, riIv));
            // GenerateHash must return the same raw SHA-1 digest bytes as hashing the text's
            // UTF-16 bytes directly.
            Assert.Equal(new SHA1Managed().ComputeHash(Encoding.Unicode.GetBytes(text)), Crypto.GenerateHash(Encoding.Unicode.GetBytes(text)));

            string signed = Crypto.AddSignature("<licence><owner>Ann</owner></licence>", privateKey);
            Assert.Equal(Crypto.SignatureStatus.SignatureValid, Crypto.VerifySignature(signed, publicKey));
        }

        [Fact]
        public void VerificationTellsTamperedMissingAndBrokenApart()
        {
            string publicKey, privateKey;
            Crypto.GenerateRsaKeys(out publicKey, out privateKey);
            string signed = Crypto.AddSignature("<licence><owner>Ann</owner></licence>", privateKey);

            // Altered signed content gives SignatureInvalid, XML with no signature gives
            // SignatureNotFound, and XML that does not parse gives CertificateInvalid.
            Assert.Equal(Crypto.SignatureStatus.SignatureInvalid, Crypto.VerifySignature(signed.Replace("Ann", "Bob"), publicKey));
            Assert.Equal(Crypto.SignatureStatus.SignatureNotFound, Crypto.VerifySignature("<licence><owner>Ann</owner></licence>", publicKey));
            Assert.Equal(Crypto.SignatureStatus.CertificateInvalid, Crypto.VerifySignature("<licence>", publicKey));
            // AddSignature returns null for XML that does not parse.
            Assert.Null(Crypto.AddSignature("<licence>", privateKey));
        }

        [Fact]
        public void RsaDecryptOfBrokenTextGivesEmptyText()
        {
            string publicKey, privateKey;
            Crypto.GenerateRsaKeys(out publicKey, out privateKey);

            // Input that is not valid Base64 gives an empty string rather than an exception.
            Assert.Equal(string.Empty, Crypto.RsaDecrypt("not base64!", privateKey));
        }
    }
}
