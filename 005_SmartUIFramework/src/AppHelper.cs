/*
 * Shared application helpers: cached paths of the running module, a process-wide handler for
 * unhandled exceptions that offers to open a prefilled mail report, a formatter for exception
 * details, and the style that controls read when they are created. The handler skips exception
 * types listed in IgnoredExceptionTypes. If the user agrees, it builds the report from device
 * information plus GetExceptionText.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using SmartFramework.DeviceInformation;
using System.Diagnostics;
using SmartUIFramework.UI.Style;

namespace SmartUIFramework
{
    public static class AppHelper
    {
        private static string _executable;
        private static string _path;
        /// <summary>
        /// The value is cached on first read. GetCallingAssembly names the assembly of whoever
        /// called this getter, so the assembly that reads it first fixes the value for every later
        /// caller. Path works the same way.
        /// </summary>
        public static string Executable
        {
            get
            {
                if (string.IsNullOrEmpty(_executable))
                {
                    _executable = Assembly.GetCallingAssembly().ManifestModule.FullyQualifiedName;
                }
                return _executable;
            }
        }

        public static string Path
        {
            get
            {
                if (string.IsNullOrEmpty(_path))
                {
                    _path = System.IO.Path.GetDirectoryName(Assembly.GetCallingAssembly().ManifestModule.FullyQualifiedName);
                }
                return _path;
            }
        }

        /// <summary>
        /// Each call adds another subscription, so calling this twice shows the dialog twice for
        /// each crash.
        /// </summary>
        public static void AddGlobalExceptionHandling()
        {
            AppDomain.CurrentDomain.UnhandledException+=new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);            
        }
        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // Only the exact runtime type is matched, so subclasses of a listed type are not
            // skipped.
            if (IgnoredExceptionTypes.Contains(e.ExceptionObject.GetType())) return;

            if (MessageBox.Show("An critical error has occured. Please report the error.\n\n" +
                    "Send an error report mail. This does not contain any personal data. You can check the text of the mail.", "ERROR",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
            {
                string errorreport = "ERRORREPORT\n\n" +
                                    "Please replace this text with description of what you did before the error occured. Thanks for your help to improve our software.\n\n";
                errorreport += Information.GetTechDeviceInfo();

                // ExceptionObject may be any object, so details are appended only when it is an
                // Exception.
                if ( e.ExceptionObject is Exception)
                    errorreport += "\n\n" + AppHelper.GetExceptionText((Exception)e.ExceptionObject);
                
                Process p = new Process();
                // The report is escaped with Uri.EscapeDataString, and the mailto URI is started
                // as a process, which hands it to the registered mail handler.
                p.StartInfo = new ProcessStartInfo("mailto:bugreports@mail.example?subject=ERROR REPORT&body=" + Uri.EscapeDataString(errorreport), "");
                p.Start();
            }
        }

        public static string GetExceptionText(Exception exception)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("---------------------EXCEPTION----------------------");
            sb.AppendLine("TYPE:" + exception.GetType().AssemblyQualifiedName);
            sb.AppendLine("MESSAGE:" + exception.Message);
            sb.AppendLine("STACKTRACE:" + exception.StackTrace);
            sb.AppendLine("---------------------INNEREXCEPTION------------------");
            if(exception.InnerException!=null)
            {
                sb.AppendLine("TYPE:" + exception.InnerException.GetType().AssemblyQualifiedName);
                sb.AppendLine("MESSAGE:" + exception.InnerException.Message);
                sb.AppendLine("STACKTRACE:" + exception.InnerException.StackTrace);
            }else
                sb.AppendLine("NOTSPECIFIED");
            sb.AppendLine("---------------------BASEXCEPTION--------------------");
            // GetBaseException returns the innermost exception, or the exception itself when there
            // is no inner one. With no inner exception, this section therefore repeats the outer
            // details.
            if (exception.GetBaseException() != null)
            {
                exception = exception.GetBaseException();
                sb.AppendLine("TYPE:" + exception.GetType().AssemblyQualifiedName);
                sb.AppendLine("MESSAGE:" + exception.Message);
                sb.AppendLine("STACKTRACE:" + exception.StackTrace);
            }
            else
                sb.AppendLine("NOTSPECIFIED");
            return sb.ToString();
        }

        /// <summary>
        /// The unhandled-exception handler checks this list by exact type. Types must be added
        /// before the failures they should hide can occur.
        /// </summary>
        public static List<Type> IgnoredExceptionTypes = new List<Type>();

        /// <summary>
        /// Must be set before any SmartButton or SmartCalender is created, since their constructors
        /// read it.
        /// </summary>
        public static UIStyle Style { get; set; }
    }
}
