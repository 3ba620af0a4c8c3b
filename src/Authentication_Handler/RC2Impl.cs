/*
 * Encrypts strings to Base64 text with RC2 and turns such text back into strings, through one
 * shared instance. Encrypt turns the text into UTF-8 bytes, writes them through a write-mode
 * CryptoStream into a MemoryStream, and Base64-encodes the result. Decrypt Base64-decodes the
 * text, reads the bytes back through a read-mode CryptoStream and decodes them as UTF-8. Each call
 * builds a fresh transformer and fresh streams from the same key and initialization vector fields,
 * so any result of Encrypt can be passed to Decrypt.
 */
using System;

namespace Authentication_Handler
{
    public class RC2Impl
    {
        //Singleton Object
        private static RC2Impl rc2Impl;
        //Service provider for cryptography
        private System.Security.Cryptography.RC2CryptoServiceProvider rc2ServiceProvider;
        //This is the transformer that will be used for encryption/decryption
        private System.Security.Cryptography.ICryptoTransform cryptoTransformer;
        //This is the stream that will be used for encryption/decryption
        private System.IO.MemoryStream memoryStream;
        //This is the cryptographic stream that will be used for encryption/decryption
        private System.Security.Cryptography.CryptoStream cryptoStream;
        //This is where the cypher text will be stored after encryption
        private byte[] cypherTextBytes;
        /// <summary>
        /// The key and initialization vector are set once and used in both directions, so identical
        /// plaintext always produces identical ciphertext.
        /// </summary>
        private readonly byte[] key = Convert.FromBase64String("AAAAAAAAAAAAAAAAAAAAAA==");
        private readonly byte[] initVector = Convert.FromBase64String("AAAAAAAAAAA=");

        //Default constructor for the singleton object
        private RC2Impl()
        {
            //Create a new instance of RC2CryptoServieProvider.
            rc2ServiceProvider = new System.Security.Cryptography.RC2CryptoServiceProvider();
        }//End of RC2Impl()

        //The interface to public for an instance of the singleton object
        public static RC2Impl getRC2Instance()
        {
            // Creates the instance on the first call and returns that same object afterwards. The
            // transformer, the streams and cypherTextBytes are fields, so every caller shares them
            // and each Encrypt or Decrypt call overwrites them.
            return rc2Impl ?? (rc2Impl = new RC2Impl());
        }//End of getRC2Instance

        //public method to encrypt plain text
        public string Encrypt(string plainText)
        {
            // Encrypt("") still returns one full 8-byte block of padding, which is 12 Base64
            // characters, because RC2 uses 8-byte blocks and the provider's default PKCS7 padding.
            // Null input fails in UTF8.GetBytes.
            return EncryptHelper(plainText);
        }//End of Encrypt(string plainText)

        //public method to decrypt cipher text
        public string Decrypt(string cipherText)
        {
            // Input that is not valid Base64 throws FormatException before any decryption starts.
            // Base64 that decrypts to bad padding throws CryptographicException while reading.
            return DecryptHelper(cipherText);
        }//End of Decrypt(string cipherText)

        //This is the encryption helper method
        private string EncryptHelper(string data)
        {

            // Create a encrypting transformer to encrypt the data.
            cryptoTransformer = rc2ServiceProvider.CreateEncryptor(key, initVector);

            // instantiate a new memory stream .
            memoryStream = new System.IO.MemoryStream();

            // instantiate a new cryptographic stream
            // Defines a stream that links data streams to cryptographic transformations
            cryptoStream = new System.Security.Cryptography.CryptoStream(memoryStream, cryptoTransformer,
               System.Security.Cryptography.CryptoStreamMode.Write);

            //convert data to byte array
            byte[] toEncrypt = System.Text.Encoding.UTF8.GetBytes(data);

            //Writes a sequence of bytes to the current CryptoStream and advances
            // the current position within this stream by the number of bytes written.
            cryptoStream.Write(toEncrypt, 0, toEncrypt.Length);

            //updates the underlying data source or repository with the current
            // state of the buffer, then clears the buffer.
            cryptoStream.FlushFinalBlock();

            //convert into cipher text
            cypherTextBytes = memoryStream.ToArray();

            // Close both the MemoryStream and the CryptoStream.
            memoryStream.Close();
            // ToArray has already copied the ciphertext out, so closing the streams here does not
            // lose it.
            cryptoStream.Close();

            // Return the encrypted buffer.
            return Convert.ToBase64String(cypherTextBytes);
        }//End of EncryptHelper(string data)

        //This is the decryption helper method
        private string DecryptHelper(string cypherText)
        {
            //convert cypherText to byte array
            cypherTextBytes = Convert.FromBase64String(cypherText);

            // Create a decrypting transformer to decrypt the data.
            cryptoTransformer = rc2ServiceProvider.CreateDecryptor(key, initVector);

            // instantiate a new memory stream over the cypher text bytes
            memoryStream = new System.IO.MemoryStream(cypherTextBytes);

            // instantiate a new cryptographic stream
            // Defines a stream that links data streams to cryptographic transformations
            cryptoStream = new System.Security.Cryptography.CryptoStream(memoryStream, cryptoTransformer,
                System.Security.Cryptography.CryptoStreamMode.Read);


            // Since at this point we don't know what the size of decrypted data
            // will be, allocate the buffer long enough to hold cypherTextBytes.
            byte[] plainTextBytes = new byte[cypherTextBytes.Length];

            // Start decrypting. Read may return fewer bytes than asked, so it is called until the
            // stream ends.
            int decryptedByteCount = 0;
            int bytesRead;
            // Removing the padding means the plaintext is never longer than the ciphertext, so the
            // buffer always fits. For example, a 5-byte plaintext encrypts to 8 bytes; the reads
            // fill 5 of the 8 bytes and then return 0.
            while ((bytesRead = cryptoStream.Read(plainTextBytes, decryptedByteCount, plainTextBytes.Length - decryptedByteCount)) > 0)
            {
                decryptedByteCount += bytesRead;
            }

            // Close both the MemoryStream and the CryptoStream.
            memoryStream.Close();
            // Only the first decryptedByteCount bytes are decoded below, so the unused tail of the
            // buffer never reaches the string.
            cryptoStream.Close();

            // Convert decrypted data into a string. 
            string plainText = System.Text.Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount);

            // Return decrypted string.   
            return plainText;
        }//End of DecryptHelper(string cypherText)
    }//End of class RC2Impl
}//End of namespace Authentication_Handler
