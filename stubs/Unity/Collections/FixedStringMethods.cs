// Engine stand-in: Unity.Collections FixedStringMethods.CopyFromTruncated and CopyError, for the fixed string the game fills from longer text.
using System.Text;

namespace Unity.Collections
{
    public enum CopyError : byte
    {
        None,
        Truncation
    }

    public static class FixedStringMethods
    {
        /// <summary>Replaces fs with s, cut to the whole characters that fit (61 UTF-8 bytes); Truncation when it was cut.</summary>
        public static CopyError CopyFromTruncated(this ref FixedString64Bytes fs, string s)
        {
            s ??= "";
            int bytes = 0, chars = 0;
            foreach (Rune rune in s.EnumerateRunes())
            {
                if (bytes + rune.Utf8SequenceLength > 61) break;
                bytes += rune.Utf8SequenceLength;
                chars += rune.Utf16SequenceLength;
            }
            fs = new FixedString64Bytes(s.Substring(0, chars));
            return chars < s.Length ? CopyError.Truncation : CopyError.None;
        }
    }
}
