using System;
using System.Text.RegularExpressions;
using System.Reflection;

namespace CompiledRegexAssembly
{
    class Program
    {
        static void Main(string[] args)
        {
            string pattern = @"http(s)?://([\w-]+\.)+[\w-]+(/[\w- ./?%&=]*)?";
            //Velvaria.Common.Regex is the namespace for new compiled regex class
            RegexCompilationInfo RegInfo = new RegexCompilationInfo(pattern, RegexOptions.Multiline, "UrlPattern", "Velvaria.Common.Regex", true);
            RegexCompilationInfo[] RegInfos = new RegexCompilationInfo[] { RegInfo };
            AssemblyName AssemblyName = new AssemblyName("VelvariaRegexLib, Version=1.0.0.1001, Culture=neutral, PublicKeyToken=null");
            // Writes VelvariaRegexLib.dll to the working directory. The true above makes
            // UrlPattern public, so referencing apps can construct it.
            Regex.CompileToAssembly(RegInfos, AssemblyName);
        }
    }
}
