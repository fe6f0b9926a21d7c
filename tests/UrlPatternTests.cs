/*
 * Checks that UrlPattern finds the same matches, groups and captures as a plain Regex built from
 * its own pattern text with the Multiline option, then checks the exact values found in three
 * sample texts.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Velvaria.Common.Regex;
using Xunit;

namespace Tests
{
    public class UrlPatternTests
    {
        /// <summary>
        /// Turns each match into one string of the form index:captures|captures, with each capture
        /// written as index=value, so a single equality check compares positions as well as text.
        /// </summary>
        private static string[] Describe(MatchCollection matches)
        {
            return matches.Select(m => m.Index + ":" + string.Join("|", m.Groups.Cast<Group>()
                .Select(g => string.Join(",", g.Captures.Select(c => c.Index + "=" + c.Value))))).ToArray();
        }

        [Fact]
        public void FindsTheSameMatchesAndCapturesAsThePatternsOwnRegex()
        {
            UrlPattern urlPattern = new UrlPattern();
            // Equal results here mean UrlPattern matches as this Multiline regex does.
            Regex regex = new Regex(urlPattern.ToString(), RegexOptions.Multiline);
            string severalLabels = "see https://www.example.co.uk/docs/a?x=1&y=2, then\nhttp://b-c.org";
            string trailingDot = "it ends at http://a.b.";
            string noMatch = "http://a..b or http://localhost or ftp://x.y or www.x.y";

            foreach (string text in new[] { severalLabels, trailingDot, noMatch })
                Assert.Equal(Describe(regex.Matches(text)), Describe(urlPattern.Matches(text)));
            Assert.Equal(new[] { "https://www.example.co.uk/docs/a?x=1&y=2", "http://b-c.org" },
                urlPattern.Matches(severalLabels).Select(m => m.Value));
            // The trailing period ends the sentence and is expected to be left out of the match.
            Assert.Equal("http://a.b", urlPattern.Match(trailingDot).Value);
            Assert.Empty(urlPattern.Matches(noMatch));
        }
    }
}
