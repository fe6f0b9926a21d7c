/*
 * Runs the example programs' entry points inside the test process and checks what they print or
 * write to disk. Each test first builds a fresh temporary folder, optionally holding one input
 * file, then RunEntryPoint makes that folder the working directory and redirects Console.Out into
 * a buffer while Main runs. The captured text is then checked by counting regex matches of the
 * lines each program prints per run.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
    // The programs' entry points change the working directory and Console.Out, which belong to
    // the whole process, so these tests share one class and never run in parallel.
    public class ProgramTests
    {
        private static string NewFolder(string fileName, string content)
        {
            // Every call gets a new, uniquely named temporary folder, so tests never see each
            // other's input or output files; a null fileName leaves it empty.
            string folder = Directory.CreateTempSubdirectory().FullName;
            if (fileName != null)
                File.WriteAllText(Path.Combine(folder, fileName), content);
            return folder;
        }

        private static string RunEntryPoint(string assemblyName, string folder)
        {
            // Both values are saved before changing them so the finally block can restore them
            // even when Main throws.
            string oldDirectory = Environment.CurrentDirectory;
            TextWriter oldOut = Console.Out;
            StringWriter output = new StringWriter();
            try
            {
                Environment.CurrentDirectory = folder;
                Console.SetOut(output);
                // Main is called with one empty string array, so the entry point must take a
                // string[] parameter; a parameterless Main would make Invoke throw a parameter
                // count error.
                Assembly.Load(assemblyName).EntryPoint.Invoke(null, new object[] { new string[0] });
            }
            finally
            {
                Console.SetOut(oldOut);
                Environment.CurrentDirectory = oldDirectory;
            }
            // The buffer is read only after Console.Out has been restored, so nothing printed
            // later by the test can end up in the result.
            return output.ToString();
        }

        [Fact]
        public void CompiledRegexAssemblyWritesAPublicUrlPatternRegex()
        {
            string folder = NewFolder(null, null);
            RunEntryPoint("CompiledRegexAssembly", folder);

            // The entry point is expected to have written this library file into its working
            // directory, which is the temporary folder.
            Assembly library = Assembly.LoadFrom(Path.Combine(folder, "VelvariaRegexLib.dll"));
            Assert.Equal("VelvariaRegexLib, Version=1.0.0.1001, Culture=neutral, PublicKeyToken=null", library.FullName);
            Type urlPatternType = library.GetType("Velvaria.Common.Regex.UrlPattern");
            Assert.True(urlPatternType.IsPublic);
            Regex urlPattern = Assert.IsAssignableFrom<Regex>(Activator.CreateInstance(urlPatternType));
            Assert.Equal("https://example.com/a", urlPattern.Match("see https://example.com/a").Value);
            Assert.DoesNotMatch(urlPattern, "no address here, not even http://localhost");
        }

        [Fact]
        public void RegExPerformanceTipsCountsTheValidUrlsTenTimes()
        {
            // Of these five lines the test expects two to count as valid in each run, and ten
            // runs, numbered 0 to 9.
            string folder = NewFolder("Urls.txt", "http://www.example.com\nhttps://example.org/a?b=c\nwww.example.com\nftp://example.com\nhttp://intranet\n");
            string output = RunEntryPoint("RegExPerformanceTips", folder);

            Assert.Equal(Enumerable.Range(0, 10).Select(i => "Test Number " + i),
                Regex.Matches(output, "Test Number \\d+").Select(m => m.Value));
            Assert.Equal(Enumerable.Repeat("2", 10),
                Regex.Matches(output, "Valid Urls Count (\\d+) ,").Select(m => m.Groups[1].Value));
        }

        [Fact]
        public void RegexTips2CountsTheSameUrlsInAllFortyRuns()
        {
            string withUrls = NewFolder("LoremIpsum.txt", "Lorem http://www.example.com ipsum\ndolor https://example.org/a/b, sit http://x-y.net.\n");
            string withoutUrls = NewFolder("LoremIpsum.txt", "Lorem ipsum dolor sit amet, http://localhost.\n");

            // The same program runs once per folder: three URLs are expected in the first text,
            // none in the second, in each of forty runs.
            foreach ((string folder, string count) in new[] { (withUrls, "3"), (withoutUrls, "0") })
            {
                string output = RunEntryPoint("RegexTips2", folder);
                Assert.Equal(Enumerable.Repeat(count, 40),
                    Regex.Matches(output, "Bulunan eşleşme sayısı (\\d+)\\.Toplam süre \\d+").Select(m => m.Groups[1].Value));
            }
        }
    }
}
