/*
 * Issues and checks licence keys that tie an expiry date to an email address. GenerateKey encrypts
 * the expiry date's long-date text with DES in CBC mode, keyed by the space-padded email's first
 * eight characters, and returns Base64; CheckKey and CheckExpiryDate decrypt the key and parse the
 * text back into a date. A separate helper builds a machine identifier from WMI processor IDs.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using System.Management;

namespace LicenceKey
{
    public class LicenceKeyGen
        {
        public static bool CheckKey(string email, string key)
            {
            DateTime expDate = DecryptData(email, key);
            // The parsed date has a midnight time, so a key for 10 March stops passing from 00:00
            // on 10 March.
            if(expDate > DateTime.Now)
                {
                return true;
                }
            return false;
            }

        public static DateTime CheckExpiryDate(string email, string key)
            {
            DateTime expDate = DecryptData(email, key);
            return expDate;
            }

        public static string GenerateKey(string email, DateTime expDate)
            {
            return EncryptData(email, expDate);
            }

        static string KeyCalc(string email, DateTime endDate)
            {
            // Each character code plus 6 is appended as decimal text, so "ab" gives 97+6 and 98+6,
            // which is "103104".
            char[] charArray = email.ToCharArray();
            String charValues = "";
            for(int i = 0; i < charArray.Length; i++)
                {
                charValues = charValues + (charArray[i] + 6).ToString();
                }
            return charValues;
            }

        static String HashPassword(String originalPassword)
            {
            //Declarations
            Byte[] originalBytes;
            Byte[] encodedBytes;
            System.Security.Cryptography.SHA256 sha256;

            //Instantiate SHA256, get bytes for original password and compute hash (encoded password)
            sha256 = System.Security.Cryptography.SHA256.Create();
            // The bytes depend on Encoding.Default, and BitConverter yields uppercase hex pairs
            // joined by hyphens, such as "3A-F0-…".
            originalBytes = Encoding.Default.GetBytes(originalPassword);
            encodedBytes = sha256.ComputeHash(originalBytes);

            //Convert encoded bytes back to a 'readable' string
            return BitConverter.ToString(encodedBytes);
            }

        private static string EncryptData(string email, DateTime expdatetime)
            {
            // Padding to eight keeps Substring(0,8) from throwing on short emails; characters past
            // the eighth never affect the key.
            email = email.PadRight(8);
            // The date text follows the current culture, and DecryptData parses it under the
            // culture of the machine that checks it.
            string strLicenseKey = expdatetime.ToLongDateString();

            byte[] arrInput, arrOutput;
            SymmetricAlgorithm objCryptoService;

            // Perform the encryption with a DES cryptography object
            objCryptoService = DES.Create();
            arrInput = Encoding.ASCII.GetBytes(strLicenseKey);
            byte[] key = Encoding.ASCII.GetBytes(email.Substring(0,8));
            byte[] IV = Encoding.ASCII.GetBytes("abcdefgh");
            objCryptoService.IV = IV;
            objCryptoService.Key = key;
            objCryptoService.Mode = CipherMode.CBC;
            objCryptoService.Padding = PaddingMode.PKCS7;

            MemoryStream objStream = new MemoryStream();
            CryptoStream objCryptoStream = new CryptoStream(objStream, objCryptoService.CreateEncryptor(), CryptoStreamMode.Write);
            objCryptoStream.Write(arrInput, 0, arrInput.Length);
            // Closing the CryptoStream flushes the final PKCS7-padded block, so ToArray must come
            // after it.
            objCryptoStream.Close();
            arrOutput = objStream.ToArray();
            objStream.Close();
            
            return Convert.ToBase64String(arrOutput);
            }

        private static DateTime DecryptData(string email, string encryptedData)
            {
            email = email.PadRight(8);
            // A decryption exception caught below leaves this yesterday value, so CheckKey returns
            // false.
            DateTime decodedDate = DateTime.Today.AddDays(-1);
            byte[] arrOutput, arrInput;
            // Perform the Decryption with a DES cryptography object
            SymmetricAlgorithm objCryptoService;
            objCryptoService = DES.Create();

            // This is outside the try, so non-Base64 input throws FormatException to the caller.
            arrInput = Convert.FromBase64String(encryptedData);
            byte[] key = Encoding.ASCII.GetBytes(email.Substring(0,8));
            byte[] IV = Encoding.ASCII.GetBytes("abcdefgh");
            objCryptoService.IV = IV;
            objCryptoService.Key = key;
            objCryptoService.Mode = CipherMode.CBC;
            objCryptoService.Padding = PaddingMode.PKCS7;

            MemoryStream objStream = new MemoryStream(arrInput);
            CryptoStream objCryptoStream = new CryptoStream(objStream, objCryptoService.CreateDecryptor(), CryptoStreamMode.Read);
            // The buffer is as long as the ciphertext, so any bytes past the unpadded text remain
            // zero.
            arrOutput = new byte[arrInput.Length];
            try
                {
                objCryptoStream.Read(arrOutput, 0, arrInput.Length);
                objCryptoStream.Close();
                objStream.Close();
                // A failed parse sets decodedDate to DateTime.MinValue rather than yesterday,
                // which also makes CheckKey return false.
                DateTime.TryParse(Encoding.ASCII.GetString(arrOutput), out decodedDate);

                }
            catch
                {
                }
            return decodedDate;
            }
        public static string GetComputerID()
            {
            ManagementClass mngmtCI;
            ManagementObjectCollection mngmntObjCI;
            string CPUInfo = "";

            mngmtCI = new ManagementClass("Win32_Processor");
            mngmntObjCI = mngmtCI.GetInstances();

            foreach(ManagementObject objCPUInfo in mngmntObjCI)
                {
                // Processor IDs are joined in enumeration order with no separator.
                CPUInfo = CPUInfo + objCPUInfo["ProcessorID"].ToString();
                }

            return CPUInfo;
            }

        }
}
