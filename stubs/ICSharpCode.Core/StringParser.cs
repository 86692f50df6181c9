// Stand-in for SharpDevelop's ICSharpCode.Core (no registry serves it): only what the formulas call.
using System;
using System.Text.RegularExpressions;

namespace ICSharpCode.Core
{
    /// <summary>
    /// Replaces ${res:Name} in a text by the string resource of that name.
    /// </summary>
    public static class StringParser
    {
        public static string Parse(string text)
        {
            return Regex.Replace(text, @"\$\{res:([^}]+)\}", m => ResourceService.GetString(m.Groups[1].Value));
        }
    }
}
