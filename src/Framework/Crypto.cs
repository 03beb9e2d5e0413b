using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Xml;
using System.Security.Cryptography.Xml;
using System.Text;

namespace TORSATRA.Framework
{
    /// <summary>
    /// Encryption, digital signature, and hash methods.
    /// </summary>
    public static class Crypto
    {
        /// <summary>
        /// Copies length bytes starting at startIndex. The caller must keep startIndex + length
        /// within the array.
        /// </summary>
        private static byte[] GetSubByteArray(byte[] byteArray, int startIndex, int length)
        {
            byte[] result = new byte[length];

            for (int i = startIndex; i < startIndex + length; i++)
            {
                result[i - startIndex] = byteArray[i];
            }

            return result;
        }

        /// <summary>
        /// Encrypts a string using a public key in XML format.
        /// </summary>
        /// <param name="stringToEncrypt">A string to encrypt.</param>
        /// <param name="xmlPublicKey">An XML public key string.</param>
        /// <returns>An encrypted string in base 64 format.</returns>
        public static string RsaEncrypt(
            string stringToEncrypt,
            string xmlPublicKey)
        {
            // UTF-16 is used, so each character costs two bytes of the RSA input.
            UnicodeEncoding unicodeEncoding = new UnicodeEncoding();
            return Convert.ToBase64String(
                RsaEncrypt(unicodeEncoding.GetBytes(stringToEncrypt), xmlPublicKey));
        }

        /// <summary>
        /// Encrypts a byte array using a public key in XML format.
        /// </summary>
        /// <param name="dataToEncrypt">A byte array to encrypt.</param>
        /// <param name="xmlPublicKey">An XML public key string.</param>
        /// <returns>An encrypted byte array.</returns>
        public static byte[] RsaEncrypt(
            byte[] dataToEncrypt,
            string xmlPublicKey)
        {
            // False selects PKCS#1 v1.5 padding. RsaDecrypt must use the same setting, or
            // decryption fails.
            bool fOAEP = false;    // Use OAEP padding (PKCS#1 v.2) -- requires Windows XP or higher or, if Windows 98, Windows 98 Service Release 2 or higher.
            // A 1024-bit key's 128-byte modulus less the padding overhead gives 116 bytes of
            // plaintext per block. The 2048-bit keys GenerateRsaKeys makes accept them too.
            int blockSize = 116; // Block size: 1024/8 - 12.

            RSACryptoServiceProvider provider;

            provider = new RSACryptoServiceProvider();
            provider.FromXmlString(xmlPublicKey);

            List<byte> result = new List<byte>();

            // Each plaintext block of up to 116 bytes becomes one cipher block of the modulus
            // size. For example, 300 bytes gives 3 blocks, or 768 output bytes with a 2048-bit
            // key. Empty input gives an empty result.
            for (int i = 0; i < dataToEncrypt.Length; i += blockSize)
            {

                int tempLength = Math.Min(blockSize, dataToEncrypt.Length - i);

                byte[] tempDataToEncrypt = GetSubByteArray(dataToEncrypt, i, tempLength);

                byte[] tempResult = provider.Encrypt(tempDataToEncrypt, fOAEP);

                foreach (byte value in tempResult)

                    result.Add(value);
            }

            return result.ToArray();
        }

        public enum SignatureStatus
        {
            CertificateInvalid,
            SignatureNotFound,
            SignatureValid,
            SignatureInvalid
        }

        /// <summary>
        /// Verifies a digital signature with an XML certificate.
        /// </summary>
        /// <param name="xmlCertificate">The certificate.</param>
        /// <param name="xmlPublicKey">The public half of the key that signed the certificate.</param>
        /// <returns>SignatureStatus</returns>
        public static SignatureStatus VerifySignature(
            string xmlCertificate,
            string xmlPublicKey)
        {
            // Each failure stage maps to its own status: XML that fails to parse, a signature that
            // is missing or unloadable, or a signature that is present but wrong.
            XmlDocument certificateDoc = null;
            RSACryptoServiceProvider keyProvider = null;
            SignedXml signedXml = null;

            try
            {
                certificateDoc = new XmlDocument();
                // With no resolver, loading the document does not fetch external DTDs or entities.
                certificateDoc.XmlResolver = null;
                certificateDoc.LoadXml(xmlCertificate);
            }
            catch (Exception)
            {
                return SignatureStatus.CertificateInvalid;
            }

            XmlNode signatureNode;

            try
            {
                keyProvider = new RSACryptoServiceProvider();
                keyProvider.FromXmlString(xmlPublicKey);
                signedXml = new SignedXml(certificateDoc);
                signedXml.SigningKey = keyProvider;
                // When the document has no Signature element in the XML-DSig namespace, indexing
                // yields null and LoadXml throws. That path reports SignatureNotFound.
                signatureNode = certificateDoc.GetElementsByTagName("Signature", "http://www.w3.org/2000/09/xmldsig#")[0];
                signedXml.LoadXml((XmlElement)signatureNode);
            }
            catch (Exception)
            {
                return SignatureStatus.SignatureNotFound;
            }


            // Only the supplied public key is trusted here. Any key info embedded in the signature
            // is not used.
            if (signedXml.CheckSignature(keyProvider))
            {
                return SignatureStatus.SignatureValid;
            }

            return SignatureStatus.SignatureInvalid;
        }

        /// <summary>
        /// Generates a hash for a string
        /// </summary>
        /// <param name="stringTohash"></param>
        /// <returns>The hash in base 64 encoding</returns>
        public static string GenerateHash(string stringTohash)
        {
            // Hashing UTF-16 bytes means the same text hashed as UTF-8 elsewhere gives a different
            // result.
            UnicodeEncoding unicodeEncoding = new UnicodeEncoding();
            return Convert.ToBase64String(GenerateHash(unicodeEncoding.GetBytes(stringTohash)));
        }

        /// <summary>
        /// Generates a hash for a byte array.
        /// </summary>
        /// <param name="dataTohash"></param>
        /// <returns>The hash as a byte array</returns>
        public static byte[] GenerateHash(byte[] dataTohash)
        {
            // SHA-1 produces 20 bytes, which is 28 characters in base64.
            SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider();
            return sha1.ComputeHash(dataTohash);
        }

        /// <summary>
        /// Encrypts a string with Rijndael.
        /// </summary>
        /// <param name="stringToEncrypt"></param>
        /// <param name="key"></param>
        /// <param name="iv"></param>
        /// <returns></returns>
        public static string RiEncrypt(
            string stringToEncrypt, 
            string key, string iv)
        {
            UnicodeEncoding unicodeEncoding = new UnicodeEncoding();

            RijndaelManaged rij = new RijndaelManaged();

            // Key and IV arrive as base64. Their decoded lengths must be valid for Rijndael, or
            // the setters throw.
            rij.Key = System.Convert.FromBase64String(key);
            rij.IV = System.Convert.FromBase64String(iv);

            ICryptoTransform encryptor = rij.CreateEncryptor(rij.Key, rij.IV);

            MemoryStream msEncrypt;
            msEncrypt = new MemoryStream();

            CryptoStream csEncrypt;
            csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write);

            byte[] data = unicodeEncoding.GetBytes(stringToEncrypt);
            csEncrypt.Write(data, 0, data.Length);
            // Writes the final padded block. Without it, the last block would be missing from the
            // output.
            csEncrypt.FlushFinalBlock();

            return Convert.ToBase64String(msEncrypt.ToArray());
        }

        /// <summary>
        /// Decrypts a base64 string with Rijndael.
        /// </summary>
        /// <param name="encryptedBase64String"></param>
        /// <param name="key"></param>
        /// <param name="iv"></param>
        /// <returns></returns>
        public static string RiDecrypt(
            string encryptedBase64String, 
            string key, string iv)
        {
            UnicodeEncoding unicodeEncoding = new UnicodeEncoding();

            RijndaelManaged rij = new RijndaelManaged();

            rij.Key = System.Convert.FromBase64String(key);
            rij.IV = System.Convert.FromBase64String(iv);

            ICryptoTransform decryptor = rij.CreateDecryptor(rij.Key, rij.IV);

            byte[] encryptedBytes = System.Convert.FromBase64String(encryptedBase64String);
            MemoryStream msDecrypt = new MemoryStream(encryptedBytes);

            CryptoStream decrypt;
            decrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read);

            // The ciphertext is at least as long as the plaintext, so this buffer is large enough.
            // Any unused tail stays zero.
            byte[] decryptedFromStream = new byte[encryptedBytes.Length];
            // Reads until the stream ends, since a single Read may return only part of the plaintext.
            int totalRead = 0;
            int bytesRead;
            while (totalRead < decryptedFromStream.Length &&
                (bytesRead = decrypt.Read(decryptedFromStream, totalRead, decryptedFromStream.Length - totalRead)) > 0)
            {
                totalRead += bytesRead;
            }

            string decryptedString = unicodeEncoding.GetString(decryptedFromStream);

            // Strips the zero characters left in the unfilled tail of the buffer. This also
            // removes any NUL characters that were genuinely at the end of the original text.
            return decryptedString.TrimEnd(new char[] { System.Convert.ToChar(0) });
        }

        /// <summary>
        /// Generates RSA keys.
        /// </summary>
        /// <param name="xmlPublicKey">The resulting public key in XML format.</param>
        /// <param name="xmlPrivateKey">The resulting private key in XML format.</param>
        public static void GenerateRsaKeys(
            out string xmlPublicKey,
            out string xmlPrivateKey)
        {
            RSACryptoServiceProvider provider;

            // RsaEncrypt's 116-byte blocks fit this key size, and RsaDecrypt takes its block
            // size from the key.
            provider = new RSACryptoServiceProvider(2048);

            xmlPublicKey = provider.ToXmlString(false);
            // The private XML includes all key parameters and must be kept apart from the public
            // string.
            xmlPrivateKey = provider.ToXmlString(true);
        }

        /// <summary>
        /// Generates Rijndael keys.
        /// </summary>
        /// <param name="riKey"></param>
        /// <param name="riIv"></param>
        public static void GenerateRiKeys(
            out string riKey, out string riIv)
        {
            RijndaelManaged rij = new RijndaelManaged();

            rij.GenerateKey();
            rij.GenerateIV();

            riKey = System.Convert.ToBase64String(rij.Key);
            riIv = System.Convert.ToBase64String(rij.IV);
        }

        /// <summary>
        /// Decrypts a base64 string using a private key in XML format.
        /// </summary>
        /// <param name="encryptedBase64String">A string to decrypt.</param>
        /// <param name="xmlPrivateKey">An XML private key.</param>
        /// <returns>The decrypted string.</returns>
        public static string RsaDecrypt(string encryptedBase64String, string xmlPrivateKey)
        {
            string decryptedString = string.Empty;

            try
            {
                // Bad base64, a wrong key or a failed decryption all give an empty string instead
                // of an exception.
                byte[] encryptedBytes = Convert.FromBase64String(encryptedBase64String);

                UnicodeEncoding unicodeEncoding = new UnicodeEncoding();

                decryptedString = unicodeEncoding.GetString(
                    RsaDecrypt(encryptedBytes, xmlPrivateKey));
            }
            catch
            {
            }
            return decryptedString;
        }

        /// <summary>
        /// Decrypts a byte array using a private key in XML format.
        /// </summary>
        /// <param name="dataToDecrypt">The byte array to decrypt.</param>
        /// <param name="xmlPrivateKey">An XML private key.</param>
        /// <returns>The decrypted byte array.</returns>
        public static byte[] RsaDecrypt(
            byte[] dataToDecrypt,
                string xmlPrivateKey)
        {
            bool fOAEP = false;    // Use OAEP padding (PKCS#1 v.2) -- requires Windows XP or higher or, if Windows 98, Windows 98 Service Release 2 or higher.
            // Each cipher block is the key's modulus size: 128 bytes for a 1024-bit key, 256 for
            // 2048 bits. Input not a multiple of it leaves a short final block, which makes
            // Decrypt throw.
            int blockSize; // Block size: the key size / 8.

            List<byte> decryptedData = new List<byte>();

            RSACryptoServiceProvider provider = new RSACryptoServiceProvider();

            // On any failure, the blocks decrypted so far are returned as a partial result, with
            // no error raised.
            try
            {
                provider.FromXmlString(xmlPrivateKey);
                blockSize = provider.KeySize / 8;

                for (int i = 0; i < dataToDecrypt.Length; i += blockSize)
                {
                    int tempLength = Math.Min(blockSize, dataToDecrypt.Length - i);
                    byte[] tempDataToDecrypt = GetSubByteArray(dataToDecrypt, i, tempLength);
                    byte[] tempResult = provider.Decrypt(tempDataToDecrypt, fOAEP);

                    for (int j = 0; j < tempResult.Length; j++)
                    {
                        decryptedData.Add(tempResult[j]);
                    }
                }
            }
            catch
            {
            }

            return decryptedData.ToArray();
        }

        /// <summary>
        /// Adds an RSA XML digital signature to an XML certificate.
        /// </summary>
        /// <param name="xmlCertificate">The XML certificate.</param>
        /// <param name="xmlPrivateKey">The private key, used to sign the certificate.</param>
        /// <returns>The signed certificate.</returns>
        public static string AddSignature(
            string xmlCertificate,
            string xmlPrivateKey)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;

            try
            {
                RSACryptoServiceProvider keyProvider;

                keyProvider = new RSACryptoServiceProvider();

                keyProvider.FromXmlString(xmlPrivateKey);

                doc.LoadXml(xmlCertificate);

                SignedXml signedDoc = new SignedXml(doc);

                signedDoc.SigningKey = keyProvider;

                signedDoc.SignedInfo.CanonicalizationMethod = SignedXml.XmlDsigCanonicalizationUrl;

                // An empty URI references the whole document. The enveloped transform excludes the
                // Signature element itself from the digest, so appending it afterwards keeps the
                // signature valid.
                Reference r = new Reference("");
                r.AddTransform(new XmlDsigEnvelopedSignatureTransform(false));
                signedDoc.AddReference(r);

                signedDoc.ComputeSignature();

                XmlElement xmlDigitalSignature = signedDoc.GetXml();

                // The signature element is appended to the root element. This is where
                // VerifySignature looks it up by tag name.
                doc.DocumentElement.AppendChild(doc.ImportNode(xmlDigitalSignature, true));

                StringWriter stringWriter;
                stringWriter = new StringWriter();

                XmlTextWriter w;
                w = new XmlTextWriter(stringWriter);

                doc.WriteTo(w);

                return stringWriter.ToString();

            }
            catch
            {
                // Any failure, such as a bad key or bad XML, returns null rather than throwing.
                return null;
            }
        }
    }
}
