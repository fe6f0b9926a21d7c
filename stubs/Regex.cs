// Stand-in for Regex.CompileToAssembly, which only the .NET Framework implements (.NET and Mono
// throw PlatformNotSupportedException). It does not compile the pattern to IL: for each
// RegexCompilationInfo it writes a class Namespace.Name derived from
// System.Text.RegularExpressions.Regex whose parameterless constructor calls base(Pattern, Options).
// It lies in the global namespace so that Program.cs finds it before the framework's Regex.
using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Text.RegularExpressions;

internal static class Regex
{
    public static void CompileToAssembly(RegexCompilationInfo[] regexinfos, AssemblyName assemblyname)
    {
        PersistedAssemblyBuilder assembly = new PersistedAssemblyBuilder(assemblyname, typeof(object).Assembly);
        ModuleBuilder module = assembly.DefineDynamicModule(assemblyname.Name + ".dll");
        Type regexType = typeof(System.Text.RegularExpressions.Regex);
        ConstructorInfo baseConstructor = regexType.GetConstructor(new[] { typeof(string), typeof(RegexOptions) });
        foreach (RegexCompilationInfo info in regexinfos)
        {
            TypeAttributes visibility = info.IsPublic ? TypeAttributes.Public : TypeAttributes.NotPublic;
            TypeBuilder type = module.DefineType(info.Namespace + "." + info.Name, visibility | TypeAttributes.Class, regexType);
            ILGenerator il = type.DefineConstructor(MethodAttributes.Public, CallingConventions.Standard, Type.EmptyTypes).GetILGenerator();
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Ldstr, info.Pattern);
            il.Emit(OpCodes.Ldc_I4, (int)info.Options);
            il.Emit(OpCodes.Call, baseConstructor);
            il.Emit(OpCodes.Ret);
            type.CreateType();
        }
        assembly.Save(Path.Combine(Environment.CurrentDirectory, assemblyname.Name + ".dll"));
    }
}
