using System;
using System.Windows.Forms;

namespace BrataVex.Actions.Runtime
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.Run(new FormContainerOfExeJob(args));
        }
    }
}
