/*
 * Tests of VTBFrameworkGenerator with this class as its provider. The two message callbacks append
 * to lists that the tests index in order, and Initialize is expected to fill SolutionName, CsFile,
 * FunctionFile and ClassName through the properties. Init writes frmw.cfg beside the library and
 * requires Initialize to succeed, showing the collected errors if it does not. Dispose deletes
 * that file and both CE registry keys, so no setup carries into the next test.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Microsoft.Win32;
using Velrazo.FrameworkGenerator;
using Xunit;

namespace Toolset.Tests
{
    public class FrameworkGeneratorTests : IVTBFrameworkGeneratorProvider, IDisposable
    {
        public string SolutionName { get; set; }
        public string CsFile { get; set; }
        public string FunctionFile { get; set; }
        public string ClassName { get; set; }
        readonly List<string> errors = new List<string>();
        readonly List<KeyValuePair<Color, string>> compiler = new List<KeyValuePair<Color, string>>();
        void IVTBFrameworkGeneratorProvider.ShowErrorMessage(string msg) { errors.Add(msg); }
        void IVTBFrameworkGeneratorProvider.ShowCompilerMessage(Color color, string msg) { compiler.Add(new KeyValuePair<Color, string>(color, msg)); }

        readonly TestFolder project = new TestFolder("sample");
        readonly TestFolder solution = new TestFolder();
        static readonly string LibDir = Path.GetDirectoryName(typeof(VTBFrameworkGenerator).Assembly.Location);
        /// <summary>
        /// Both the plain and the Wow6432Node paths are set and removed, so the key is present
        /// whichever registry view is read.
        /// </summary>
        static readonly string[] CeKeys = { @"SOFTWARE\Microsoft\.NETCompactFramework", @"SOFTWARE\Wow6432Node\Microsoft\.NETCompactFramework" };

        public void Dispose()
        {
            File.Delete(Path.Combine(LibDir, "frmw.cfg"));
            // With false as the second argument, a key that is not there is skipped instead of
            // throwing.
            foreach (string k in CeKeys)
                Registry.LocalMachine.DeleteSubKeyTree(k, false);
            project.Dispose();
            solution.Dispose();
        }

        VTBFrameworkGenerator Init(string ce = null)
        {
            // The lines go in this order: solution folder, class name, project folder, then the CE
            // target or an empty line.
            File.WriteAllText(Path.Combine(LibDir, "frmw.cfg"), solution.Path + "\n" + "MyNg\n" + project.Path + "\n" + (ce ?? ""));
            VTBFrameworkGenerator generator = new VTBFrameworkGenerator();
            generator.Provider = this;
            Assert.True(generator.Initialize(), string.Join("\n", errors));
            return generator;
        }

        [Fact]
        public void InitializeSetsTheProviderFromFrmwCfgAndTheProject()
        {
            Init();
            Assert.Empty(errors);
            // The solution file name is joined with a backslash whatever the platform, so the
            // expected value is built the same way.
            Assert.Equal(solution.Path + "\\MyNg.cs", SolutionName);
            Assert.Equal(Path.Combine(LibDir, "NgSerie.ngs"), CsFile);
            Assert.Equal(Path.Combine(LibDir, "Ng35.fnz"), FunctionFile);
            Assert.Equal("MyNg", ClassName);
        }

        [Fact]
        public void BuildSolutionWritesTheClassAndCompilesIt()
        {
            Init().BuildSolution();
            Assert.Equal(Color.Blue, compiler[0].Key);
            Assert.Equal("No Errors Founds.....", compiler[0].Value);
            string cs = File.ReadAllText(solution.File_("MyNg.cs"));
            Assert.Contains("public class MyNg", cs);
            Assert.Contains("public Int32 MoveTo(Int32 POSX,Double VEL)", cs);
            Assert.Contains("RetVal=MainCsNg.CallIfs(207,4,2,Param,TypeParam);", cs);
            Assert.Contains("public class IfsNg35", cs);
            Assert.True(File.Exists(solution.File_("MyNg.dll")));
        }

        [Fact]
        public void BlankLinesInTheFunctionFileAreSkipped()
        {
            VTBFrameworkGenerator generator = Init();
            // An empty line and a blank line go in after the header. The copy is saved in the
            // project and FunctionFile is pointed at it after Initialize, so BuildSolution is
            // expected to read the provider's current value.
            string fnz = File.ReadAllText(FunctionFile).Replace("[VELRAZO IFS_FRAMEWORK]\n", "[VELRAZO IFS_FRAMEWORK]\n\n  \n");
            File.WriteAllText(FunctionFile = project.File_("blank.fnz"), fnz);
            generator.BuildSolution();
            Assert.Equal("No Errors Founds.....", compiler[0].Value);
            Assert.Contains("public class IfsNg35", File.ReadAllText(solution.File_("MyNg.cs")));
        }

        [Fact]
        public void CompileErrorIsReportedInRedWithItsLine()
        {
            // BAD as the parameter type is expected to leave POSX without a type in the generated
            // signature, which then fails to compile.
            File.WriteAllText(project.File_("compila/_exportfunction.exp"), "MoveTo,Axis,LONG,1,POSX,BAD\n");
            Init().BuildSolution();
            Assert.Equal(Color.Red, compiler[0].Key);
            Assert.Contains("Error Line number", compiler[0].Value);
            Assert.Contains("Line=public Int32 MoveTo( POSX)", compiler[0].Value);
        }

        [Fact]
        public void CeTargetNeedsTheInstallRootThatTheRegistryNames()
        {
            // Plain WCE is expected to target v35; with no registry key for it, the error is
            // reported and nothing is compiled.
            Init("WCE").BuildSolution();
            Assert.Equal("Target framework v35 non installato", errors[0]);
            Assert.Empty(compiler);

            using (TestFolder root = new TestFolder())
            {
                Directory.CreateDirectory(root.File_("WindowsCE"));
                string mono = Path.GetDirectoryName(typeof(object).Assembly.Location);
                File.Copy(Path.Combine(mono, "mscorlib.dll"), root.File_("WindowsCE/mscorlib.dll"));
                File.Copy(Path.Combine(mono, "System.dll"), root.File_("WindowsCE/System.dll"));
                foreach (string k in CeKeys)
                    using (RegistryKey key = Registry.LocalMachine.CreateSubKey(k + @"\v2.0.0.0\InstallRoot"))
                        key.SetValue("", root.Path + "/");
                Init("WCE:v20").BuildSolution();
            }
            Assert.Equal("No Errors Founds.....", compiler[0].Value);
            Assert.True(File.Exists(solution.File_("MyNg.dll")));
        }

        [Fact]
        public void FaultsGoToShowErrorMessage()
        {
            // Each fault adds one message, so errors[n] is the nth failure: no frmw.cfg, an
            // unsupported hardware type, a function file whose <Ifs> section is rejected, one
            // without its header, and a missing mem.cfg.
            VTBFrameworkGenerator generator = new VTBFrameworkGenerator();
            generator.Provider = this;
            Assert.False(generator.Initialize());
            Assert.Equal("File frmw.cfg NON TROVATO...", errors[0]);

            File.WriteAllText(project.File_("compila/cfgdbg.ini"), "#VERSIONE 1.0\n#TIPOH NGQ_$32BIT\n");
            File.WriteAllText(Path.Combine(LibDir, "frmw.cfg"), solution.Path + "\nMyNg\n" + project.Path + "\n");
            Assert.False(generator.Initialize());
            Assert.Equal("Il Framework non puo' essere generato per il tipo di hardware [NGQ_$32BIT]...", errors[1]);

            FunctionFile = project.File_("bad.fnz");
            File.WriteAllText(FunctionFile, "[VELRAZO IFS_FRAMEWORK]\n[CLASSGENERIC_FUNCTION]=Ifs,IfsNg35\n<Ifs>=1\nResetCycle,1,void,0\n");
            generator.BuildSolution();
            Assert.Equal("FILE FNZ NON VALIDO SECTION <Ifs>", errors[2]);
            File.WriteAllText(FunctionFile, "; no header\nResetCycle,1,void,0\n");
            generator.BuildSolution();
            Assert.Equal("FILE FNZ NON VALIDO SECTION [CLASSGENERIC_FUNCTION]", errors[3]);

            File.WriteAllText(project.File_("compila/cfgdbg.ini"), "#VERSIONE 1.0\n#TIPOH NG35_$32BIT\n");
            File.Delete(project.File_("compila/mem.cfg"));
            Assert.False(generator.Initialize());
            // GetRange from index 4 checks that the last Initialize added exactly one message.
            Assert.Equal(new[] { "File Mem.cfg non trovato... Impossibile continuare." }, errors.GetRange(4, errors.Count - 4));
        }
    }
}
