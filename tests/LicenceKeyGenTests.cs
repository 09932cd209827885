/*
 * Tests LicenceKeyGen round trips. A key for a future date checks true and a key for a past date
 * checks false, and both give their date back. A key checked against another email, or with one
 * character altered, fails. The computer ID is non-empty and the same on a second call.
 */
using System;
using Xunit;

namespace LicenceKey
{
    public class LicenceKeyGenTests
        {
        const string Email = "alice@example.com";

        [Fact]
        public void KeyForDateAheadChecksTrueAndGivesDateBack()
            {
            // Today is midnight, so the expected value carries no time of day.
            DateTime expDate = DateTime.Today.AddDays(30);
            string key = LicenceKeyGen.GenerateKey(Email, expDate);
            Assert.True(LicenceKeyGen.CheckKey(Email, key));
            Assert.Equal(expDate, LicenceKeyGen.CheckExpiryDate(Email, key));
            }

        [Fact]
        public void KeyForPastDateChecksFalseAndGivesDateBack()
            {
            DateTime expDate = DateTime.Today.AddDays(-30);
            string key = LicenceKeyGen.GenerateKey(Email, expDate);
            Assert.False(LicenceKeyGen.CheckKey(Email, key));
            Assert.Equal(expDate, LicenceKeyGen.CheckExpiryDate(Email, key));
            }

        [Fact]
        public void KeyWithOtherEmailOrAlteredChecksFalse()
            {
            string key = LicenceKeyGen.GenerateKey(Email, DateTime.Today.AddDays(30));
            Assert.False(LicenceKeyGen.CheckKey("bob@example.com", key));
            char[] altered = key.ToCharArray();
            // The fifth character from the end swaps between A and B, so it always differs from
            // the original, whatever that was.
            altered[altered.Length - 5] = altered[altered.Length - 5] == 'A' ? 'B' : 'A';
            Assert.False(LicenceKeyGen.CheckKey(Email, new string(altered)));
            }

        [Fact]
        public void ComputerIDIsSteady()
            {
            string computerID = LicenceKeyGen.GetComputerID();
            Assert.NotEmpty(computerID);
            Assert.Equal(computerID, LicenceKeyGen.GetComputerID());
            }
        }
}
