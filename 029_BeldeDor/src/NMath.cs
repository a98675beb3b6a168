/*
 * Sets the NMath license key only if none is set yet. It decrypts an embedded Base64 block with
 * DES, using the 8-byte public key token of the NMath assembly as both key and IV, and reads the
 * result as ASCII. Calibration and Sgr call Initialize from their static constructors.
 */
using CenterSpace.NMath.Core;
using System.Security.Cryptography;
using System.Text;

namespace BeldeDor {
	internal static class NMath {
		public static void Initialize()
		{
			if (NMathConfiguration.LicenseKey == null)
			{
				NMathConfiguration.LicenseKey = GetKey();
			}
		}

		private static string GetKey()
		{
			byte[] data = GetLicenseEncrypted();
			byte[] key = GetPublicKey();

			byte[] decryptedKey = DES.Create()
				.CreateDecryptor(key, key)
				.TransformFinalBlock(data, 0, data.Length);

			return Encoding.ASCII.GetString(decryptedKey);
		}

		private static byte[] GetLicenseEncrypted() =>
			System.Convert.FromBase64String("ENCRYPTED_LICENSE_KEY_BASE64_PLACEHOLDER");

		private static byte[] GetPublicKey() =>
			typeof(NMathConfiguration).Assembly.GetName().GetPublicKeyToken();
	}
}
