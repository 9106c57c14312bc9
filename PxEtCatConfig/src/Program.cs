/*
 * Starts the WinForms application with FrMain as its main window.
 */
using System;
using System.Windows.Forms;

namespace PxEtCatConfig
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            FrMain MyForm = new FrMain();
            // Run is skipped when the form was disposed while it was being built.
            if (!MyForm.IsDisposed) Application.Run(MyForm);
        }
    }
}
