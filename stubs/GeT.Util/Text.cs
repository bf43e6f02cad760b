// Stand-in for the maker's GeT.Util library (text, sequence and SecureString helpers), written from its callers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace GeT.Util
{
    public static class Text
    {
        /// <summary>Removes one trailing occurrence of ending, if text ends with it.</summary>
        public static string TruncateEnding(string text, string ending)
        {
            return text.EndsWith(ending, StringComparison.Ordinal) ? text.Substring(0, text.Length - ending.Length) : text;
        }

        /// <summary>Replaces every character that may not stand in a file name with an underscore.</summary>
        public static string ReplaceInvalidFileCharacters(string name)
        {
            var invalid = Path.GetInvalidFileNameChars();
            return new string((name ?? "").Select(c => invalid.Contains(c) ? '_' : c).ToArray());
        }

        public static System.Security.SecureString SecureString(this string text)
        {
            var result = new System.Security.SecureString();
            foreach (char c in text ?? "")
            {
                result.AppendChar(c);
            }
            result.MakeReadOnly();
            return result;
        }

        internal static string Unsecure(this System.Security.SecureString text)
        {
            if (text == null)
            {
                return null;
            }
            IntPtr pointer = System.Runtime.InteropServices.Marshal.SecureStringToGlobalAllocUnicode(text);
            try
            {
                return System.Runtime.InteropServices.Marshal.PtrToStringUni(pointer);
            }
            finally
            {
                System.Runtime.InteropServices.Marshal.ZeroFreeGlobalAllocUnicode(pointer);
            }
        }
    }

    public static class Sequence
    {
        /// <summary>Keeps the first of each group of items that equal calls equal, in their order.</summary>
        public static IEnumerable<T> Distinct<T>(this IEnumerable<T> sequence, Func<T, T, bool> equal)
        {
            var kept = new List<T>();
            foreach (T item in sequence)
            {
                if (!kept.Any(k => equal(k, item)))
                {
                    kept.Add(item);
                    yield return item;
                }
            }
        }
    }
}
