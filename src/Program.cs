/*
 * Starts the Windows Forms message loop with a Form2 window as its main form.
 */
using System;
using System.Windows.Forms;

namespace OffsetPath
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new Form2());
        }
    }
}
