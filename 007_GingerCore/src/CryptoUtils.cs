/*
 * Wraps DES for UTF-8 text and for DataSet XML. GenerateEncrypted makes a random key and IV and
 * returns them with the ciphertext; DecryptStringFromBytes needs that same key and IV to turn the
 * ciphertext back into text. The data-set pair takes key and IV from DeriveKey, which depends only
 * on user name and password. What WriteEncryptedDataSet wrote can only be read back with the same
 * user name and password.
 */
using System.Data;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace GingerCore
{
    /// <summary>
    /// DES encryption of update keys (text with its own key and vector) and of configuration data
    /// sets (key and vector derived from a user name and password).
    /// </summary>
    public static class CryptoUtils
    {
        public static void GenerateEncrypted(string text, out byte[] encrypted, out byte[] key, out byte[] iv)
        {
            // This instance only produces a fresh random 8-byte key and IV; EncryptStringToBytes
            // encrypts with its own instance.
            using (DES des = DES.Create())
            {
                des.GenerateKey();
                des.GenerateIV();
                key = des.Key;
                iv = des.IV;
            }
            encrypted = EncryptStringToBytes(text, key, iv);
        }

        public static byte[] EncryptStringToBytes(string text, byte[] key, byte[] iv)
        {
            using (DES des = DES.Create())
            using (MemoryStream stream = new MemoryStream())
            {
                // The CryptoStream must be disposed before ToArray: disposing writes the final
                // padded block, which would otherwise be missing. ToArray still works on the
                // MemoryStream after the crypto stream closes it.
                using (CryptoStream crypto = new CryptoStream(stream, des.CreateEncryptor(key, iv), CryptoStreamMode.Write))
                {
                    // Null text is encrypted as an empty string, which still yields one 8-byte
                    // padding block.
                    byte[] data = Encoding.UTF8.GetBytes(text ?? string.Empty);
                    crypto.Write(data, 0, data.Length);
                }
                return stream.ToArray();
            }
        }

        public static string DecryptStringFromBytes(byte[] encrypted, byte[] key, byte[] iv)
        {
            using (DES des = DES.Create())
            using (CryptoStream crypto = new CryptoStream(new MemoryStream(encrypted), des.CreateDecryptor(key, iv), CryptoStreamMode.Read))
            using (StreamReader reader = new StreamReader(crypto, Encoding.UTF8))
            {
                // Reads every decrypted byte as UTF-8 text.
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// Writes the data set with its schema, encrypted with the user's name and password.
        /// </summary>
        public static void WriteEncryptedDataSet(string fileName, DataSet dataSet, string user, string pass)
        {
            byte[] key;
            byte[] iv;
            // The same user name and password always give the same key and IV, which
            // ReadEncryptedDataSet relies on.
            DeriveKey(user, pass, out key, out iv);
            using (DES des = DES.Create())
            using (FileStream file = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            using (CryptoStream crypto = new CryptoStream(file, des.CreateEncryptor(key, iv), CryptoStreamMode.Write))
            {
                // The schema is written with the data, so reading restores tables and column types
                // without a prior schema.
                dataSet.WriteXml(crypto, XmlWriteMode.WriteSchema);
            }
        }

        /// <summary>
        /// Reads a data set WriteEncryptedDataSet wrote into dataSet; a wrong name or password
        /// throws.
        /// </summary>
        public static void ReadEncryptedDataSet(string fileName, string user, string pass, DataSet dataSet)
        {
            byte[] key;
            byte[] iv;
            DeriveKey(user, pass, out key, out iv);
            using (DES des = DES.Create())
            using (FileStream file = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            using (CryptoStream crypto = new CryptoStream(file, des.CreateDecryptor(key, iv), CryptoStreamMode.Read))
            {
                // Fills the caller's data set from the decrypted XML, taking its tables and
                // columns from the schema in the file.
                dataSet.ReadXml(crypto, XmlReadMode.ReadSchema);
            }
        }

        private static void DeriveKey(string user, string pass, out byte[] key, out byte[] iv)
        {
            byte[] salt;
            using (SHA1 sha = SHA1.Create())
            {
                // The salt is the 20-byte SHA-1 hash of the user name, so each user name always
                // has the same salt. A null user name is hashed as an empty string.
                salt = sha.ComputeHash(Encoding.UTF8.GetBytes(user ?? string.Empty));
            }
            // PBKDF2 with 1000 iterations. The first 8 derived bytes become the key and the next 8
            // the IV, so both depend only on user name and password.
            using (Rfc2898DeriveBytes derive = new Rfc2898DeriveBytes(pass ?? string.Empty, salt, 1000))
            {
                key = derive.GetBytes(8);
                iv = derive.GetBytes(8);
            }
        }
    }
}
