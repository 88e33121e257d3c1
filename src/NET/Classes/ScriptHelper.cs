/*
 * Compiles a C# source file with CodeDOM and runs it. Execute references four framework assemblies
 * plus the assembly found for each namespace in Additional, then compiles the text of Filename. On
 * any compile error it writes every error to the trace and throws with the full list. Otherwise it
 * invokes the first compiled type's public static Execute with args and returns its result.
 * Dispose deletes the temporary files the compiler left.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using Microsoft.CSharp;

namespace ObveTro.NET.Classes
{
    /// <summary>
    /// Compiles a C# script file at run time and calls its public static Execute method.
    /// </summary>
    public class ScriptHelper : IDisposable
    {
        private TempFileCollection tempFiles;

        public string Filename { get; set; }

        public bool DebugBuild { get; set; }

        /// <summary>
        /// Namespaces the script uses besides the framework's, e.g. "Ionic.Zip"; each is found in an
        /// assembly that the program itself references.
        /// </summary>
        public string[] Additional { get; set; }

        public object Execute(object[] args)
        {
            return Execute(args, false);
        }

        // inMemory: true keeps the compiled script in memory, false writes it to a temporary file first.
        public object Execute(object[] args, bool inMemory)
        {
            CompilerParameters parameters = new CompilerParameters(new string[] { "System.dll", "System.Xml.dll", "System.Windows.Forms.dll", "System.Drawing.dll" });
            parameters.GenerateInMemory = inMemory;
            parameters.IncludeDebugInformation = DebugBuild;
            // DEBUG is defined only for debug builds, so the script's #if DEBUG blocks and Debug
            // calls compile only then; TRACE is always defined, so its Trace calls always stay.
            parameters.CompilerOptions = DebugBuild ? "/define:DEBUG;TRACE" : "/define:TRACE";
            foreach (string name in Additional ?? new string[0])
            {
                parameters.ReferencedAssemblies.Add(FindAssembly(name));
            }
            // Kept so that Dispose can delete the compiler's temporary files.
            tempFiles = parameters.TempFiles;

            CompilerResults results;
            using (CSharpCodeProvider provider = new CSharpCodeProvider())
            {
                results = provider.CompileAssemblyFromSource(parameters, File.ReadAllText(Filename));
            }
            if (results.Errors.HasErrors)
            {
                StringBuilder errors = new StringBuilder();
                foreach (CompilerError error in results.Errors)
                {
                    Trace.WriteLine(error.ToString());
                    errors.AppendLine(error.ToString());
                }
                throw new InvalidOperationException("Script " + Filename + " has errors:" + Environment.NewLine + errors);
            }
            // Types are searched in GetTypes order, and the first with a public static Execute
            // wins. The args must fit that method's parameters, or Invoke throws.
            foreach (Type type in results.CompiledAssembly.GetTypes())
            {
                MethodInfo method = type.GetMethod("Execute", BindingFlags.Public | BindingFlags.Static);
                if (method != null)
                {
                    return method.Invoke(null, args);
                }
            }
            throw new MissingMethodException("Script " + Filename + " has no public static Execute method");
        }

        private static string FindAssembly(string ns)
        {
            // Only assemblies this program references directly are searched, and the namespace
            // must match exactly. The assembly's Location is returned because ReferencedAssemblies
            // takes file paths.
            foreach (AssemblyName name in typeof(ScriptHelper).Assembly.GetReferencedAssemblies())
            {
                Assembly assembly = Assembly.Load(name);
                foreach (Type type in assembly.GetExportedTypes())
                {
                    if (type.Namespace == ns)
                    {
                        return assembly.Location;
                    }
                }
            }
            throw new ArgumentException("No referenced assembly holds the namespace " + ns);
        }

        public void Dispose()
        {
            if (tempFiles != null)
            {
                tempFiles.Delete();
            }
        }
    }
}
