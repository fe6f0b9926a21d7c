/*
 * Times a URL regex over a text file, comparing one Matches call against walking the results with
 * Match and NextMatch, each with and without RegexOptions.Compiled. Main reads the file once and
 * passes the same pattern and text to every test. Each test creates its own Stopwatch and Regex,
 * so the elapsed milliseconds include building the regex, and for compiled runs its compile cost,
 * on every one of the ten repetitions.
 */
using System;
using System.IO;
using System.Linq;
using System.Diagnostics;
using System.Text.RegularExpressions;

namespace RegexTips2
{
    class Program
    {
        static void Main(string[] args)
        {

            string urlPattern = @"http(s)?://([\w-]+\.)+[\w-]+(/[\w- ./?%&=]*)?";
            // The file is resolved against the current working directory, and File.ReadAllText
            // throws if it is missing.
            string fileContent = File.ReadAllText(Path.Combine(Environment.CurrentDirectory, "LoremIpsum.txt"));

            //Test1
            Console.WriteLine("***Matches (Interpreted)***");
            // Each pass builds a fresh Regex, so no instance is reused between runs.
            for (int i = 0; i < 10; i++)
            {
                MatchesTest(urlPattern, fileContent, false);
            }

            //Test2
            Console.WriteLine("***Match ve NextMatch (Interpreted)***");
            for (int i = 0; i < 10; i++)
            {
                NextMatchTest(urlPattern, fileContent, false);
            }

            //Test3
            Console.WriteLine("***Matches (Compiled)***");
            for (int i = 0; i < 10; i++)
            {
                MatchesTest(urlPattern, fileContent, true);
            }

            //Test4
            Console.WriteLine("***Match ve NextMatch (Compiled)***");
            for (int i = 0; i < 10; i++)
            {
                NextMatchTest(urlPattern, fileContent, true);
            }
            
        }


        private static void NextMatchTest(string urlPattern, string fileContent, bool isCompiled)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();
            Regex rx = null;
            if (isCompiled)
                rx = new Regex(urlPattern, RegexOptions.Multiline | RegexOptions.Compiled);
            else
                rx = new Regex(urlPattern, RegexOptions.Multiline);
            Match match = rx.Match(fileContent);
            int matchCount = 0;
            // Success is checked before the do-while, so text with no URL reports 0; each
            // NextMatch resumes scanning where the previous match ended.
            if (match.Success)
            {
                do
                {
                    matchCount++;
                    match = match.NextMatch();
                } while (match.Success);
            }

            sw.Stop();
            Console.WriteLine("Bulunan eşleşme sayısı {0}.Toplam süre {1}", matchCount, sw.ElapsedMilliseconds);
        }

        private static void MatchesTest(string urlPattern, string fileContent, bool isCompiled)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();
            Regex rx = null;
            if (isCompiled)
                rx = new Regex(urlPattern, RegexOptions.Compiled | RegexOptions.Singleline);
            else
                rx = new Regex(urlPattern, RegexOptions.Singleline);

            // Matches fills its collection lazily, and reading Count forces a scan of the whole
            // text inside the timed span.
            MatchCollection matches = rx.Matches(fileContent);

            Console.Write("Bulunan eşleşme sayısı {0}.", matches.Count);
            sw.Stop();
            Console.WriteLine("Toplam süre {0}", sw.ElapsedMilliseconds);
        }

        private static void NextMatchTest(string urlPattern, string fileContent)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();
            // The static overload takes the pattern string on each call, and the runtime can reuse
            // a cached parse for the same pattern and options.
            Match match = Regex.Match(fileContent, urlPattern, RegexOptions.Multiline);
            int matchCount = 0;
            if (match.Success)
            {
                do
                {
                    matchCount++;
                    match = match.NextMatch();
                } while (match.Success);
            }

            sw.Stop();
            Console.WriteLine("Bulunan eşleşme sayısı {0}.Toplam süre {1}", matchCount, sw.ElapsedMilliseconds);
        }

        private static void MatchesTest(string urlPattern, string fileContent)
        {

            Stopwatch sw = new Stopwatch();
            sw.Start();
            MatchCollection matches = Regex.Matches(fileContent, urlPattern, RegexOptions.Singleline);

            Console.Write("Bulunan eşleşme sayısı {0}.", matches.Count);
            sw.Stop();
            Console.WriteLine("Toplam süre {0}", sw.ElapsedMilliseconds);
        }
    }
}
