using System;
using System.Windows.Forms;

namespace Nim2SQLSetup
{
    static class Program
    {
        /// <summary>
        /// Windows Forms needs the UI thread in a single-threaded apartment.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.Run(new Nim2SQLSetup_Main());
        }
    }
}
