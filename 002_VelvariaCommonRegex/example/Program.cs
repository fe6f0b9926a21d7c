/*
 * Splits the command-line arguments into one space-joined text, finds every URL that UrlPattern
 * matches in it, and prints each match with its first group, every capture of its second group and
 * its third group.
 */
using System;
using System.Text.RegularExpressions;
using Velvaria.Common.Regex;

namespace VelvariaCommonRegexExample
{
    class Program
    {
        static void Main(string[] args)
        {
            UrlPattern urlPattern = new UrlPattern();
            foreach (Match match in urlPattern.Matches(string.Join(" ", args)))
            {
                Console.WriteLine(match.Value);
                Console.WriteLine("  s: {0}", match.Groups[1].Value);
                // The second group repeats within one match, so each repeat is a separate Capture;
                // Group.Value alone would show only the last one.
                foreach (Capture label in match.Groups[2].Captures)
                    Console.WriteLine("  label: {0}", label.Value);
                Console.WriteLine("  path: {0}", match.Groups[3].Value);
            }
        }
    }
}
