/*
 * Gets an absolute URL either from a percent-encoded http or https address inside a larger string,
 * or from the whole string.
 */
using System;
using System.Text.RegularExpressions;

namespace DORRAVEL.Models
{
    public static class ObfuscatedUri
    {
        public static bool TryParseInner(string s, out Uri uri)
        {
            // The case-insensitive match finds the encoded scheme prefix and runs up to the next
            // ampersand, so only the first embedded encoded URL is used. That text is unescaped
            // before it is parsed.
            Match match = Regex.Match(s, "https?%3a%2f%2f[^&]*", RegexOptions.IgnoreCase);
            if (match.Success)
            {
                return Uri.TryCreate(Uri.UnescapeDataString(match.Value), UriKind.Absolute, out uri);
            }
            else
            {
                uri = null;
                return false;
            }
        }

        public static bool TryParseUrl(string s, out Uri uri)
        {
            if (TryParseInner(s, out uri))
            {
                return true;
            }

            // Falls back to reading the whole string as an absolute URI.
            if (Uri.TryCreate(s, UriKind.Absolute, out uri))
            {
                return true;
            }
            uri = null;
            return false;
        }
    }
}
