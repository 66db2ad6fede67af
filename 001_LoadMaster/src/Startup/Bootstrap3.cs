/*
 * Starts the WinForms application by registering a crash handler, checking the license, running
 * two initialization steps in order and then running the main form's message loop.
 */
using System.Windows.Forms;

using System;
using System.ComponentModel;
using System.Resources;
using System.Xml.Serialization;
using System.Runtime.CompilerServices;
using System.Runtime.Remoting.Messaging;
namespace Startup
{
    [LicenseProvider(typeof(Licensing2.AppLicenseProvider))]
    static class Bootstrap3
    {
        #region 主程序入口

        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [STAThread]
        static void Main()
        {
            // Registered first so that exceptions from the later startup steps are also shown.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

            Application.EnableVisualStyles();
            // Must run before any window is created, or WinForms throws.
            Application.SetCompatibleTextRenderingDefault(false);

            // Throws if no valid license is granted, which stops startup before initialization.
            LicenseManager.Validate(typeof(Bootstrap3));

            Bootstrap2.Bootstrapper.Initialize();
            Bootstrap.ReferenceDataCache.InitializeDataAccess();
            Application.Run(new LoadMaster.Win.MainForm());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // Shows the full exception text, including its stack trace.
            MessageBox.Show(e.ExceptionObject.ToString());
        }

        #endregion
    }
}
