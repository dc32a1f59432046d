/*
 * Turns any string into lowercase text that keeps only letters, digits and asterisks.
 */
using System;
using System.Text.RegularExpressions;

namespace ExtensionMethods
{
    public static class Extensions
    {
        public static string Sanitize(this string str)
        {
            // For example, "Ab-1 *" becomes "ab1*"; a null input throws at ToLower.
            return Regex.Replace(str.ToLower(), "[^A-Za-z0-9*]+", "");
        }
    }
}
