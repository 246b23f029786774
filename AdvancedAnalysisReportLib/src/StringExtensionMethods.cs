/*
 * Adds a Replace overload that treats any of several characters as a separator.
 */
using System;
using System.Linq;

namespace AdvancedAnalysisReportLib
{
    public static class StringExtensionMethods
    {
        /// <summary>
        /// Splits on every target character, drops empty pieces and joins with newVal. For example,
        /// "x\a\ay" with a single space becomes "x y".
        /// </summary>
        public static string Replace(this string s, char[] targets, string newVal)
        {
            string[] temp = s.Split(targets, StringSplitOptions.RemoveEmptyEntries);
            return String.Join(newVal, temp);
        }
    }
}
