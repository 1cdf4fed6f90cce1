/*
 * Starts the wizard by running MainWindow's message loop on a single-threaded apartment thread.
 */
using System;
using System.Windows.Forms;

namespace EMLConverterWizard
{
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            Application.Run(new MainWindow());
        }
    }
}
