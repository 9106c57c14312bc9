/*
 * Gives each test its own empty folder under the temp path, optionally filled with a recursive
 * copy of a sample folder found beside Toolset.sln, and deletes the folder on Dispose. File_
 * builds paths inside it.
 */
using System;
using System.IO;

namespace Toolset.Tests
{
    /// <summary>
    /// A fresh temporary folder, optionally filled with a copy of one of the repository's sample folders.
    /// </summary>
    class TestFolder : IDisposable
    {
        public readonly string Path;

        public TestFolder(string sample = null)
        {
            // A GUID in the name keeps the folders of different tests apart.
            Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "toolset-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path);
            if (sample != null)
                Copy(System.IO.Path.Combine(Root, sample), Path);
        }

        public static string Root
        {
            get
            {
                string dir = AppDomain.CurrentDomain.BaseDirectory;
                // Walks up from the test binaries' folder until one holds Toolset.sln. If none
                // does, GetParent returns null at the drive root and the loop throws.
                while (!File.Exists(System.IO.Path.Combine(dir, "Toolset.sln")))
                    dir = Directory.GetParent(dir).FullName;
                return dir;
            }
        }

        static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string f in Directory.GetFiles(from))
                File.Copy(f, System.IO.Path.Combine(to, System.IO.Path.GetFileName(f)));
            // Recurses so nested folders of the sample are copied too.
            foreach (string d in Directory.GetDirectories(from))
                Copy(d, System.IO.Path.Combine(to, System.IO.Path.GetFileName(d)));
        }

        public string File_(string name)
        {
            return System.IO.Path.Combine(Path, name);
        }

        public void Dispose()
        {
            // A folder still in use is left behind rather than failing the test.
            try { Directory.Delete(Path, true); } catch (IOException) { }
        }
    }
}
