/*
 * Builds C# source from a template file by filling it once for each entry of a code dictionary,
 * compiles that source in memory, and then hands out cached instances of the compiled types by
 * name. The constructor runs the build and compile at once and turns any exception into
 * CompileErrorString and the CompileError flag, so callers check HasErrors instead of catching.
 * GetInstance prefixes each requested name with ClassName and a looked-up separator, creates the
 * instance through MekeObject, and caches it. Callers report runtime failures through
 * AddExecuteErrors, and GetErrorsReport merges those with the compile error and a numbered listing
 * of the generated source.
 */
namespace Brideno
{
    using System;
    using System.Collections.Generic;
    using System.CodeDom.Compiler;
    using System.IO;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Text;
    using uWyskQaT3MIGRL5jSNO;

    public class MacroCompiler
    {
        private string className;
        /// <summary>
        /// Cache of created objects, keyed by the prefixed name that GetInstance builds, so each
        /// compiled type is instantiated at most once per compiler.
        /// </summary>
        private Dictionary<string, object> instances = new Dictionary<string, object>();
        private bool compileError;
        public string CompileErrorString = "";
        /// <summary>
        /// Keeps only the first failure message for each prefixed name. HasErrors ignores it.
        /// </summary>
        private Dictionary<string, string> instanceErrors = new Dictionary<string, string>();
        /// <summary>
        /// Keeps only the latest message for each name, since AddExecuteErrors replaces an existing
        /// entry.
        /// </summary>
        private Dictionary<string, string> executeErrors = new Dictionary<string, string>();
        private Microsoft.CSharp.CSharpCodeProvider codeProvider = new Microsoft.CSharp.CSharpCodeProvider();
        /// <summary>
        /// Kept even when compilation fails, because Compile assigns it before it throws. It stays
        /// null only when the template file is missing.
        /// </summary>
        private CompilerResults compilerResults;
        private string resultCode;

        public string ClassName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.className;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.className = value;
            }
        }

        public bool CompileError
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.compileError;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.compileError = value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddExecuteErrors(string name, string err)
        {
            // Removing before adding makes the last reported error win; Add alone would throw on a
            // repeated name.
            if (this.executeErrors.ContainsKey(name))
            {
                this.executeErrors.Remove(name);
            }
            this.executeErrors.Add(name, err);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public MacroCompiler(string templateFile, string className, Dictionary<string, string> code, string functions)
        {
            // Set before compiling so GetErrorsReport can still split it when the template is
            // missing. An empty string splits into one empty row, listed as row 1.
            this.ResultCode = "";
            this.ClassName = className;
            try
            {
                this.BuildAndCompile(templateFile, code, functions);
            }
            catch (Exception ex)
            {
                this.CompileErrorString = ex.Message;
                this.CompileError = true;
            }
        }

        public bool HasErrors
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (this.CompileError)
                {
                    return true;
                }
                return this.executeErrors.Count > 0;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetErrorsReport()
        {
            string ErrorsReport = "";
            ErrorsReport = ErrorsReport + M5aHxJa7DbvSMdG9heo.dNlAltMPGF(6362) + (this.CompileErrorString.Length > 0 ? this.CompileErrorString : M5aHxJa7DbvSMdG9heo.dNlAltMPGF(6392));
            ErrorsReport = ErrorsReport + M5aHxJa7DbvSMdG9heo.dNlAltMPGF(6416);
            if (this.executeErrors.Count == 0)
            {
                ErrorsReport = ErrorsReport + M5aHxJa7DbvSMdG9heo.dNlAltMPGF(6392);
            }
            foreach (string key in this.executeErrors.Keys)
            {
                ErrorsReport = ErrorsReport + key + M5aHxJa7DbvSMdG9heo.dNlAltMPGF(6452) + this.executeErrors[key] + M5aHxJa7DbvSMdG9heo.dNlAltMPGF(150);
            }
            ErrorsReport = ErrorsReport + M5aHxJa7DbvSMdG9heo.dNlAltMPGF(6462);
            // AppendLine ends lines with "\r\n" on Windows, so splitting on '\r' leaves a leading
            // '\n' that Trim removes. Two source lines "a\r\nb\r\n" give rows "a", "b" and a
            // trailing empty row 3. Rows count from 1, as CompilerError.Line does.
            string[] resultRows = this.ResultCode.Split('\r');
            int lineNumber = 1;
            foreach (string row in resultRows)
            {
                string[] parts = new[] { ErrorsReport, lineNumber.ToString(), M5aHxJa7DbvSMdG9heo.dNlAltMPGF(6484), row.Trim('\n'), M5aHxJa7DbvSMdG9heo.dNlAltMPGF(150) };
                ErrorsReport = string.Concat(parts);
                lineNumber++;
            }
            return ErrorsReport;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public T GetInstance<T>(string name)
        {
            name = this.ClassName + M5aHxJa7DbvSMdG9heo.dNlAltMPGF(4740) + name;
            // A recorded failure short-circuits only after a failed compile. Otherwise a name that
            // failed earlier is tried again on each call.
            if (this.CompileError)
            {
                if (this.instanceErrors.ContainsKey(name))
                {
                    return default(T);
                }
            }
            try
            {
                if (this.instances.ContainsKey(name))
                {
                    // The cast can throw if the same name is requested as a different T. The catch
                    // below records that as an instance error.
                    return (T)this.instances[name];
                }
                T local = this.MekeObject<T>(name);
                // MekeObject throws rather than returning null, so in practice every returned
                // object is cached.
                if (local != null)
                {
                    this.instances.Add(name, local);
                }
                return local;
            }
            catch (Exception ex)
            {
                // Only the first message for a name is recorded. Later failures under that name
                // return default(T) silently.
                if (!this.instanceErrors.ContainsKey(name))
                {
                    this.instanceErrors.Add(name, ex.Message);
                }
                return default(T);
            }
        }

        public string ResultCode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.resultCode;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.resultCode = value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BuildAndCompile(string templateFile, Dictionary<string, string> code, string functions)
        {
            if (!File.Exists(templateFile))
            {
                throw new Exception(M5aHxJa7DbvSMdG9heo.dNlAltMPGF(6494) + templateFile);
            }
            string text = "";
            using (StreamReader reader = new StreamReader(templateFile))
            {
                text = reader.ReadToEnd();
            }
            StringBuilder builder = new StringBuilder();
            builder.AppendLine(M5aHxJa7DbvSMdG9heo.dNlAltMPGF(6548));
            // Each entry adds one full copy of the template. The entry's value replaces the first
            // looked-up text, its key the second, and the shared functions text the third. Because
            // the value is inserted first, any of the later search strings inside it are also
            // replaced. An empty dictionary compiles only the header line.
            foreach (KeyValuePair<string, string> pair in code)
            {
                builder.AppendLine(text.Replace(M5aHxJa7DbvSMdG9heo.dNlAltMPGF(6782), pair.Value).Replace(M5aHxJa7DbvSMdG9heo.dNlAltMPGF(6828), pair.Key).Replace(M5aHxJa7DbvSMdG9heo.dNlAltMPGF(6854), functions));
            }
            this.ResultCode = builder.ToString();
            this.Compile(this.ResultCode);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Compile(string code)
        {
            CompilerParameters options = new CompilerParameters();
            // Points the compiler at the assembly that defines System.Object in the running
            // process.
            options.CoreAssemblyFileName = typeof(object).Assembly.Location;
            options.GenerateInMemory = true;
            options.ReferencedAssemblies.Add(M5aHxJa7DbvSMdG9heo.dNlAltMPGF(6910));
            // Referencing the running assembly lets the generated code use this program's own
            // types.
            options.ReferencedAssemblies.Add(Assembly.GetExecutingAssembly().Location);
            this.compilerResults = this.codeProvider.CompileAssemblyFromSource(options, new string[] { code });
            if (this.compilerResults.Errors.HasErrors)
            {
                string errors = "";
                foreach (CompilerError error in this.compilerResults.Errors)
                {
                    // All errors are joined into one message, which the constructor's catch stores
                    // in CompileErrorString.
                    errors = errors + string.Format(M5aHxJa7DbvSMdG9heo.dNlAltMPGF(6944), error.Line, error.ErrorText);
                }
                throw new Exception(errors);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public T MekeObject<T>(string className)
        {
            if (this.compilerResults == null)
            {
                throw new Exception(M5aHxJa7DbvSMdG9heo.dNlAltMPGF(6990));
            }
            // CreateInstance takes a full type name and uses a public parameterless constructor.
            // It returns null when the assembly has no type of that name, which the next check
            // turns into an exception.
            T local = (T)this.compilerResults.CompiledAssembly.CreateInstance(className);
            if (local == null)
            {
                throw new Exception(M5aHxJa7DbvSMdG9heo.dNlAltMPGF(7042) + className);
            }
            return local;
        }
    }
}
