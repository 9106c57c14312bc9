using System;
using System.IO;
using Velrazo.FrameworkGenerator;

namespace FrameworkGeneratorExample
{
    /// <summary>
    /// The host's part: writes frmw.cfg beside the library, hands in the provider, then
    /// Initialize and BuildSolution.
    /// Usage: FrameworkGeneratorExample solution-folder class-name project-folder [WCE|WCE:v20|WCE:v35]
    /// </summary>
    class Program : IVTBFrameworkGeneratorProvider
    {
        public string SolutionName { get; set; }
        public string CsFile { get; set; }
        public string FunctionFile { get; set; }
        public string ClassName { get; set; }

        public void ShowErrorMessage(string msg)
        {
            Console.WriteLine("ERROR: " + msg);
        }

        public void ShowCompilerMessage(System.Drawing.Color color, string msg)
        {
            Console.WriteLine("[" + color.Name + "] " + msg);
        }

        static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.WriteLine("Usage: FrameworkGeneratorExample solution-folder class-name project-folder [WCE|WCE:v20|WCE:v35]");
                return 1;
            }
            string dir = Path.GetDirectoryName(typeof(VTBFrameworkGenerator).Assembly.Location);
            // The library builds its paths with backslashes: the folders go in as full paths.
            args[0] = Path.GetFullPath(args[0]);
            args[2] = Path.GetFullPath(args[2]);
            File.WriteAllLines(Path.Combine(dir, "frmw.cfg"), args);

            VTBFrameworkGenerator generator = new VTBFrameworkGenerator();
            generator.Provider = new Program();
            if (!generator.Initialize())
                return 1;
            generator.BuildSolution();
            return 0;
        }
    }
}
