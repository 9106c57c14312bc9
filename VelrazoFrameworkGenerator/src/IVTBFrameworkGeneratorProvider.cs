/*
 * Declares a provider contract with four readable and writable string settings and two methods for
 * reporting messages.
 */
namespace Velrazo.FrameworkGenerator
{
    public interface IVTBFrameworkGeneratorProvider
    {
        string SolutionName { get; set; }
        string CsFile { get; set; }
        string FunctionFile { get; set; }
        string ClassName { get; set; }
        void ShowErrorMessage(string msg);
        /// <summary>
        /// Each compiler message is passed with a color.
        /// </summary>
        void ShowCompilerMessage(System.Drawing.Color color, string msg);
    }

   
}
