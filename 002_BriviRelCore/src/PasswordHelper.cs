/*
 * Scores password strength with regular expressions, rejects passwords found in a comma-separated
 * blacklist read from host configuration, and compares two passwords for exact equality. The
 * methods are independent and keep no state, and the pattern constants are public for reuse
 * elsewhere.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using BriviRel.Core.Helpers;

namespace BriviRel.Core
{
    public static class PasswordHelper
    {
        #region -- Regular Expressions --
        public const string RegexStringContainAllCharacterDuplicate = @"^(.)\1{1,}$";
        public const string RegexStringContainOnlyNumber = "^[0-9]+$";
        public const string RegexStringContainOnlyLetter = @"^[a-zA-Z]+$";
        public const string RegexStringContainAllCharacter = "^(?=.*\\d)(?=.*[A-Z])(?=.*[a-z])(?=.*[^\\w\\s]).+$";
        public const string RegexStringNoSpace = @"^\S*$";
        public const string RegexStringNotAccented = @"^[\x00-\x7F]*$";
        public const string RegexStringContainsAtLeastOneSpecialCharacter = "[!@#$%^&*()_+{}\\[\\]:;<>,.?/~`\\-=\"]";
        public const string RegexStringContainsBothNumberAndLetter = "(?=.*\\d)(?=.*[a-zA-Z])";
        public const string RegexStringNotContainsSixDangerousCharacter = "['\"<>/&]";
        public const string RegexStringContainsOnlyNumberOrLetter = @"^[^\W_]*$";
        #endregion

        public static readonly string PasswordBlaclist = "12341234,123123,123456,1234567,12345678,123456789,1234567890,111111,000000,654321,666666,abc123,admin123,admin1234,qwerty,password,iloveyou,welcome";

        public static PasswordScore CalculateStrongPasswordLevel(string password)
        {           
            // Weak covers a single character repeated at least twice, such as "aaaa", or exactly
            // six characters that are all letters or all digits, such as "abcdef" or "123456"; a
            // one-character password does not match the repeat pattern.
            if (Regex.IsMatch(password, RegexStringContainAllCharacterDuplicate)
                || (password.Length == 6 && (Regex.IsMatch(password, RegexStringContainOnlyLetter) || Regex.IsMatch(password, RegexStringContainOnlyNumber))))
                return PasswordScore.Weak;

            // Strong needs twelve or more characters with a digit, an uppercase letter, a
            // lowercase letter and a symbol; an underscore counts as a word character, not a
            // symbol.
            if (password.Length >= 12 && Regex.IsMatch(password, RegexStringContainAllCharacter))
                return PasswordScore.Strong;

            return PasswordScore.Medium;
        }

        public static bool CheckNewPasswordIsNotInBlaclist(string password)
        {           
            string[] arrayBlacklist = HostConfigurationHelper.PasswordBlacklist.Split(',');
            // Matching is exact and case-sensitive against each split entry, with no trimming.
            if (arrayBlacklist.Contains(password)) return false;

            return true;
        }

        public static bool ComparePasswordEquals(string password, string _password)
        {
            if (password.Equals(_password)) return true;
            return false;
        }
    }
}
