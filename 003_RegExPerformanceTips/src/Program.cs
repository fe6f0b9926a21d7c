/*
 * Times URL validation over every line of Urls.txt, in ten runs in a row. Process counts the lines
 * that IsValid accepts and prints that count with the elapsed milliseconds. IsValid builds a fresh
 * Regex from the pattern on each call.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;

namespace RegExPerformanceTips
{
    class Program
    {
        static void Main(string[] args)
        {
            string pattern = @"http(s)?://([\w-]+\.)+[\w-]+(/[\w- ./?%&=]*)?";
            var urls = File.ReadAllLines(Path.Combine(Environment.CurrentDirectory, "Urls.txt"));
            for (int i = 0; i < 10; i++)
            {
                Console.WriteLine("Test Number {0}", i);
                Process(pattern, urls);
            }
        }

        private static void Process(string urlPattern, string[] urls)
        {
            var sw = new Stopwatch();
            // The timing covers only the validation loop; the file was read once before, in Main.
            sw.Start();
            int count = 0;
            foreach (var url in urls)
            {
                if (IsValid(urlPattern, url))
                    count++;
            }
            sw.Stop();
            Console.WriteLine("Valid Urls Count {0} , Total validation time : {1}", count, sw.ElapsedMilliseconds);
        }

        private static bool IsValid(string pattern, string content)
        {
            // A Regex is built for each line, so each timing includes parsing the pattern once per
            // URL.
            var regex = new Regex(pattern);
            return regex.IsMatch(content);
        }
    }
}
