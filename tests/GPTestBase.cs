/*
 * Gives each test a freshly prepared GP folder, forms-program setting, empty temp folder and
 * reloaded database, then drives the add-in's window the way a user would. Open clicks the host
 * menu item, and Run fills the two combo boxes and clicks a button. Both go through
 * WhileAnswering, whose timer records message box text into Messages and passes any other modal
 * dialog to AnswerDialog. FormsReport and DataFile read what is left on disk afterwards. GPFolder,
 * the current directory and the add-in's initialization are shared by the whole process, so tests
 * run one at a time.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Dexterity.Applications;
using Microsoft.Dexterity.Host;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LorroFen.Tests
{
    /// <summary>
    /// Runs the add-in as GP does: opened from the host's menu, in a GP folder of its own, against
    /// the SQL Server stand-in (tests/data.sql), with the forms stand-in as the forms program.
    /// Message boxes are read and closed; other dialogs are answered by AnswerDialog.
    /// </summary>
    public abstract class GPTestBase : IDisposable
    {
        protected static readonly string GPFolder = Path.Combine(Path.GetTempPath(), "LorroFenTests");
        protected static readonly string IniFile = Path.Combine(GPFolder, "Data", "Bratalin_1099.ini");
        /// <summary>
        /// Goes four levels up from the test output folder to reach the built forms program. The
        /// trailing slash lets FormsLog and the INI value be built by plain concatenation.
        /// </summary>
        protected static readonly string FormsFolder = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/BratalinForms/bin/Debug/net48/"));
        protected static readonly string FormsLog = FormsFolder + "BratalinForms.log";
        /// <summary>
        /// The trailing '/' is why tests build expected paths with TrimEnd('/') followed by a
        /// backslash.
        /// </summary>
        protected static readonly string TempFolder = Path.Combine(Path.GetTempPath(), "BratalinTemp") + "/";
        protected readonly List<string> Messages = new List<string>();
        protected Action<Form> AnswerDialog;

        static GPTestBase()
        {
            // Runs once per test process, before the first test constructor, not once per test.
            new GPAddIn().Initialize();
        }

        protected GPTestBase()
        {
            // The folder must exist before it becomes the current directory and before the INI
            // file is written into its Data subfolder.
            Directory.CreateDirectory(Path.Combine(GPFolder, "Data"));
            Directory.SetCurrentDirectory(GPFolder);
            File.WriteAllText(IniFile, "[General]\nBratalinFormsAppPath=" + FormsFolder + "\n");
            // Clears what a previous test may have left; File.Delete does nothing when the file is
            // absent.
            File.Delete(Path.Combine(GPFolder, "BSSI39.DIC"));
            File.Delete(FormsLog);
            if (Directory.Exists(TempFolder))
            {
                Directory.Delete(TempFolder, true);
            }
            // Reloading data.sql before every test keeps changes such as the blanked payer TIN in
            // ProcessTests from reaching later tests.
            Sql(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data.sql")));
        }

        public void Dispose()
        {
            // ToList takes a copy because closing a form changes Application.OpenForms while it is
            // being enumerated.
            foreach (Form oForm in Application.OpenForms.OfType<GPParameterSelection>().ToList())
            {
                oForm.Close();
            }
        }

        protected static void Sql(string strSql)
        {
            // Built at call time from the host's server name, login and company database.
            string strConn = "Data Source=" + Dynamics.Forms.SyBackupRestore.Functions.GetServerNameWithInstance.Invoke() + ";user id=" + Dynamics.Globals.UserId.Value + ";password=" + Dynamics.Globals.SqlPassword.Value + ";Initial Catalog=" + Dynamics.Globals.IntercompanyId.Value;
            using (SqlConnection con = new SqlConnection(strConn))
            {
                con.Open();
                new SqlCommand(strSql, con).ExecuteNonQuery();
            }
        }

        protected static T Field<T>(object oObject, string strName)
        {
            // Reads a private instance field by name. A wrong name makes GetField return null and
            // the call throw NullReferenceException; a wrong T throws InvalidCastException.
            return (T)oObject.GetType().GetField(strName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(oObject);
        }

        /// <summary>
        /// Chooses Additional > Bratalin 1099 Forms in the host's main window.
        /// </summary>
        protected GPParameterSelection Open()
        {
            // The main window is disposed after the click. The opened window is then looked up in
            // OpenForms: LastOrDefault takes the newest, or null if none opened.
            using (Form oMain = Program.MainWindow())
            {
                ToolStripMenuItem oAdditional = (ToolStripMenuItem)oMain.MainMenuStrip.Items[0];
                WhileAnswering(() => oAdditional.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "Bratalin 1099 Forms").PerformClick());
            }
            return Application.OpenForms.OfType<GPParameterSelection>().LastOrDefault();
        }

        /// <summary>
        /// Opens the window, picks the tax type and year, and clicks btnProcess or btnHistory.
        /// </summary>
        protected void Run(string strTaxType, string strYear, string strButton)
        {
            GPParameterSelection oWindow = Open();
            ComboBox cmbTaxType = Field<ComboBox>(oWindow, "cmbTaxType");
            cmbTaxType.SelectedIndex = cmbTaxType.FindStringExact(strTaxType);
            ComboBox cmbYear = Field<ComboBox>(oWindow, "cmbYear");
            cmbYear.SelectedIndex = cmbYear.Items.IndexOf(strYear);
            WhileAnswering(() => Field<Button>(oWindow, strButton).PerformClick());
        }

        protected void WhileAnswering(Action act)
        {
            // A failure inside the dialog's own loop closes the dialog and fails the test after it,
            // rather than leaving the dialog open.
            Exception oError = null;
            // A WinForms timer ticks through the UI thread's message loop, which keeps running
            // inside a modal dialog's ShowDialog. That lets a tick answer the very dialog that act
            // is blocked on; the timer checks every 200 ms.
            System.Windows.Forms.Timer oTimer = new System.Windows.Forms.Timer { Interval = 200 };
            oTimer.Tick += (s, e) =>
            {
                // Only modal forms that have no result yet are handled, so a dialog that is
                // already closing is not answered again on the next tick.
                foreach (Form oForm in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.DialogResult == DialogResult.None).ToList())
                {
                    // A msgbox_text field marks a message box, which is recorded and closed. Any
                    // other dialog goes to AnswerDialog; if that is unset, the
                    // NullReferenceException is caught like any other failure.
                    FieldInfo oText = oForm.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    try
                    {
                        if (oText != null)
                        {
                            Messages.Add((string)oText.GetValue(oForm));
                            oForm.Close();
                        }
                        else
                        {
                            AnswerDialog(oForm);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Only the first failure is kept and rethrown.
                        oError = oError ?? ex;
                        oForm.Close();
                    }
                }
            };
            oTimer.Start();
            try
            {
                act();
            }
            finally
            {
                // Disposed in finally so the timer stops even when act throws.
                oTimer.Dispose();
            }
            if (oError != null)
            {
                throw oError;
            }
        }

        /// <summary>
        /// The forms stand-in's report, once the program that the window started has written it.
        /// </summary>
        protected static string FormsReport()
        {
            // Waits up to 100 × 200 ms = 20 s for the log; if it never appears, ReadAllText throws
            // FileNotFoundException.
            for (int i = 0; i < 100 && !File.Exists(FormsLog); i++)
            {
                Thread.Sleep(200);
            }
            return File.ReadAllText(FormsLog).Trim();
        }

        protected static string[] DataFile(string strName)
        {
            // Splits only on CRLF and drops empty entries, so a trailing newline adds no element,
            // but a blank line inside the file also disappears.
            return File.ReadAllText(TempFolder + strName).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
