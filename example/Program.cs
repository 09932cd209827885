/*
 * Generates a licence key for the email and date given as the two arguments, then prints it with
 * its check result, recovered expiry date and computer ID.
 */
using System;
using LicenceKey;

namespace Example
{
    class Program
        {
        static void Main(string[] args)
            {
            // Fewer than two arguments throws here.
            string email = args[0];
            string key = LicenceKeyGen.GenerateKey(email, DateTime.Parse(args[1]));
            Console.WriteLine("Key: " + key);
            Console.WriteLine("CheckKey: " + LicenceKeyGen.CheckKey(email, key));
            Console.WriteLine("CheckExpiryDate: " + LicenceKeyGen.CheckExpiryDate(email, key).ToString("yyyy-MM-dd"));
            Console.WriteLine("GetComputerID: " + LicenceKeyGen.GetComputerID());
            }
        }
}
