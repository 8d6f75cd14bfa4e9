/*
 * Starts the app on the dance list window, using the command-line arguments as the list entries.
 */
using System;
using System.Windows.Forms;
using PlayerUI.ControlModule;

namespace PlayerUI
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.Run(new HHUserDownDance(args));
        }
    }
}
