/*
 * Signs files and byte arrays with an RSA private key kept on disk encrypted by TripleDES under a
 * key derived from the master password, and checks signatures against a public key built into the
 * class. GenerateKeys creates a fresh RSA pair, writes the public half as XML to OpenKeyFile and
 * the encrypted private half to SecretKeyFile. SignData decrypts that file with MasterKey on every
 * call, so MasterKey must be set first, for example through AskMasterKey. A file's signature lives
 * beside it under the same name plus ".sig". The static TripleDES instance and IV table are shared
 * by every DigitalSigning object.
 */
namespace Brideno
{
    using System;
    using System.IO;
    using System.Security.Cryptography.X509Certificates;
    using System.Security.Cryptography;

    public class DigitalSigning
    {
        /// <summary>
        /// GenerateKeys writes the public key XML here, but VerifyData does not read it;
        /// verification uses GetOpenKeyString.
        /// </summary>
        public string OpenKeyFile
        {
            get
            {
                return RegPaths.App + @"reg3.openkey";
            }
        }
        /// <summary>
        /// Static and settable, so the location applies to every instance; ReadSecretKey reads it
        /// and GenerateKeys overwrites it.
        /// </summary>
        public static string SecretKeyFile { get; set; } = RegPaths.App + @"reg3.secretkey";

        /// <summary>
        /// One instance serves both directions; each stream factory reassigns its IV before
        /// creating a transform.
        /// </summary>
        private static TripleDES TripleDESalg = TripleDES.Create("TripleDES");

        public string MasterKey { get; set; }

        /// <summary>
        /// Holds only modulus and exponent, so a provider loaded from it can verify signatures but
        /// not create them.
        /// </summary>
        private static string GetOpenKeyString()
        {
            return "<RSAKeyValue><Modulus>1WjuPlCoAM" + 25 + @"r7//AruiDBGRfVTsiegADaVQ5GDT5hSlUOYzUdlPPYI7lT" + "hx" + @"CUTcjLbVO2Rm7MOQ1YmLcp9bUp3af4Z/J4gGxlKzMPBd0OnmEO6rUKUslXCvSdJ" + 21 + @"e5+UKPLmtVM1RpfPV9InE8U/naIJGH+i8fP1J/GMASif4k=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
        }


        private string AddExt
        {
            get
            {
                return ".sig";
            }
        }

        /// <summary>
        /// Подписать файл
        /// </summary>
        /// <param name="fileName">Имя файла</param>
        public void SignFile(string fileName)
        {
            // If MasterKey is null, SignData returns null and File.WriteAllBytes throws
            // ArgumentNullException before any .sig file is created.
            var res = SignData(File.ReadAllBytes(fileName));
            string signFile = fileName + AddExt;
            // An existing signature file is overwritten.
            File.WriteAllBytes(signFile, res);
        }




        /// <summary>
        /// Подписать данные
        /// </summary>
        /// <param name="data">Данные</param>
        /// <returns>Подпись</returns>
        public byte[] SignData(byte[] data)
        {
            // With no master password this returns null instead of throwing, so callers must check
            // the result.
            if (MasterKey != null)
            {
                RSACryptoServiceProvider RSAalg = new RSACryptoServiceProvider();

                // The private key is decrypted again on every call; a wrong master password
                // surfaces as an exception from decryption or from FromXmlString.
                string pass = ReadSecretKey(MasterKey);
                RSAalg.FromXmlString(pass);

                // PKCS#1 v1.5 signature over a SHA-1 hash; its length equals the key modulus in
                // bytes.
                byte[] sign = RSAalg.SignData(data, new SHA1CryptoServiceProvider());
                return sign;
            }
            return null;
        }

        private string ReadSecretKey(string master)
        {
            MemoryStream sr = new MemoryStream(File.ReadAllBytes(SecretKeyFile));
            // The ciphertext length bounds the plaintext length, so asking for sr.Length bytes
            // reads all of it, since ReadBytes returns fewer at end of stream.
            byte[] b = new BinaryReader(GetDecriptingStream(sr, MasterKey)).ReadBytes((int)sr.Length);
            // UTF-16 decoding matches the Encoding.Unicode bytes GenerateKeys encrypted.
            return System.Text.Encoding.Unicode.GetString(b);
        }

        /// <summary>
        /// Проверить подпись данных
        /// </summary>
        /// <param name="data">Данные</param>
        /// <param name="sign">Подпись</param>
        /// <returns>Подпись верна</returns>
        public bool VerifyData(byte[] data, byte[] sign)
        {
            try
            {
                RSACryptoServiceProvider RSAalg = new RSACryptoServiceProvider();
                // Uses the built-in key, not OpenKeyFile, so only signatures from the matching
                // private key pass.
                RSAalg.FromXmlString(GetOpenKeyString());
                // A malformed or null signature throws inside this try and ends up as false.
                return RSAalg.VerifyData(data, new SHA1CryptoServiceProvider(), sign);
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Метод проверки подписи файла
        /// </summary>
        /// <param name="fileName">Имя файла</param>
        /// <returns>Подпись верна</returns>
        public bool VerifyFile(string fileName)
        {
            try
            {
                string signFile = fileName + AddExt;
                // A missing data file or missing .sig file gives false, and so do read errors,
                // which are swallowed.
                if (File.Exists(fileName) == true && File.Exists(signFile) == true)
                {
                    var file = File.ReadAllBytes(fileName);
                    var sign = File.ReadAllBytes(signFile);
                    return VerifyData(file, sign);
                }
            }catch
            {

            }
            return false;
        }

        public bool MasterKeyCanSign()
        {
            try
            {
                // Fixed sample payload; the signature is discarded, and true means SignData
                // completed without throwing.
                byte[] keys = new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 0 };
                SignData(keys);
                return true;
            }
            catch
            {

            }
            return false;
        }

        public void GenerateKeys()
        {
            if (MasterKey != null)
            {
                // A new provider generates a random key pair, so every call replaces both key
                // files.
                RSACryptoServiceProvider RSAalg = new RSACryptoServiceProvider();
                File.WriteAllText(OpenKeyFile, RSAalg.ToXmlString(false), System.Text.Encoding.Unicode);

                MemoryStream ms = new MemoryStream();
                var stream = GetEncriptingStream(ms, MasterKey);
                BinaryWriter bw = new BinaryWriter(stream);
                var bytes = System.Text.Encoding.Unicode.GetBytes(RSAalg.ToXmlString(true));
                bw.Write(bytes);
                stream.Flush();
                // Closing the CryptoStream writes the final padded block, which must happen before
                // ms.ToArray(); MemoryStream.ToArray still works after the stream is closed.
                stream.Close();
                File.WriteAllBytes(SecretKeyFile, ms.ToArray());
            }
        }

        private static byte[] GetKey(string str)
        {
            // 24 bytes make a three-key TripleDES key; the password's UTF-16 bytes are truncated
            // or zero-padded to fit, so "abc" gives 61 00 62 00 63 00 followed by 18 zero bytes,
            // and only the first 12 characters count.
            byte[] bytes = new byte[3 * 8];
            byte[] key = System.Text.Encoding.Unicode.GetBytes(str);
            for (int i = 0; i < bytes.Length; i++)
            {
                if (i < key.Length)
                    bytes[i] = key[i];
            }
            return bytes;
        }
        private static Stream GetEncriptingStream(Stream s, string master)
        {
            // Encryption and decryption take the same IV from the static table, so SecretKeyFile
            // decrypts only with the same password.
            TripleDESalg.IV = key;
            return new CryptoStream(s, TripleDESalg.CreateEncryptor(GetKey(master), TripleDESalg.IV), CryptoStreamMode.Write);
        }
        private static byte[] key = new byte[] { 58, 49, 5, 96, 49, 6, 48, 33 };
        private static Stream GetDecriptingStream(Stream s, string master)
        {
            TripleDESalg.IV = key;
            return new CryptoStream(s, TripleDESalg.CreateDecryptor(GetKey(master), TripleDESalg.IV), CryptoStreamMode.Read);
        }
    }
    public static class DigitalSigningExtantions
    {
        /// <summary>
        /// Подписать файл
        /// </summary>
        public static void SignFile(this DigitalSigning s)
        {
            // Cancelling the dialog returns null and nothing is signed.
            var fn = GlobalUI.UI.OpenFile("Выберите файл", "*.*", null);
            if (fn != null)
            {
                s.SignFile(fn);
            }
        }
        public static void AskMasterKey(this DigitalSigning s)
        {
            // Cancelling keeps the previous MasterKey.
            var key = GlobalUI.UI.GetString("Введите мастер-пароль", "");
            if (key != null)
            {
                s.MasterKey = key;
            }
        }
    }
}
