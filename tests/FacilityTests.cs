/*
 * Checks that, with BSSI39.DIC in the GP folder, processing and history go through BinaryStreamDlg
 * for an EIN and its facilities before anything runs. Each test first calls Choose to store an
 * answer in AnswerDialog, then calls Run. Run opens the window and clicks a button, and the base
 * class's timer passes the dialog to that answer. The test then checks the collected Messages, the
 * data file, GPConfig.ini and the forms report.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace LorroFen.Tests
{
    /// <summary>
    /// With BSSI39.DIC in the GP folder. EIN 91-0000001 has facilities 1 and 2; ACME's voucher V103
    /// and vendor BIRCH belong to facility 3, E1 to facilities 1 and 2 and E2 to facility 3.
    /// </summary>
    public class FacilityTests : GPTestBase
    {
        public FacilityTests()
        {
            // Only the file's presence is set up here, with empty content. The base constructor
            // runs first and deletes it, so tests in other classes start without it.
            File.WriteAllText(Path.Combine(GPFolder, "BSSI39.DIC"), "");
        }

        /// <summary>
        /// Stores an answer instead of acting at once. It runs only when WhileAnswering's timer
        /// finds a modal dialog without msgbox_text, so it must be set before Run.
        /// </summary>
        void Choose(string strButton, string strEin, params string[] strFacilities)
        {
            AnswerDialog = oDialog =>
            {
                // Any other dialog fails this assertion; WhileAnswering catches the failure,
                // closes the dialog and rethrows after the click returns.
                Assert.IsType<BinaryStreamDlg>(oDialog);
                Field<ComboBox>(oDialog, "cmbEin").SelectedItem = strEin;
                CheckedListBox chkFacility = Field<CheckedListBox>(oDialog, "chkFacility");
                foreach (string strFacility in strFacilities)
                {
                    // IndexOf returns -1 for a facility that is not listed, and SetItemChecked
                    // then throws, which fails the test through the same path.
                    chkFacility.SetItemChecked(chkFacility.Items.IndexOf(strFacility), true);
                }
                Field<Button>(oDialog, strButton).PerformClick();
            };
        }

        [Fact]
        public void ProcessMiscExportsOnlyTheChosenFacilities()
        {
            Choose("btnOK", "91-0000001", "1", "2");
            Run("MISC", "2015", "btnProcess");
            Assert.Empty(Messages);
            // Skip(2) leaves the first two lines uncompared. The payer line is ProcessTests' line
            // with the chosen EIN swapped in, so the payer TIN follows the EIN picked in the
            // dialog.
            Assert.Equal(new[] { ProcessTests.strPayer.Replace("12-3456789", "91-0000001"), ProcessTests.strAcme,
                "RMG\t300.00\t0\t0\t0\t0\t0\t200.00\t0\t\t0\t0\t0\t\t0\t0\t", "RMS\tND\t\t500.00\t0" }, DataFile("MISC_2015.auf").Skip(2));
            Assert.Equal("BIS049", new INIFile(TempFolder + "GPConfig.ini").Read("CONFIG", "Vendor"));
            Assert.Equal("FormCode=BIS049 Mode=Normal Form=1099-MISC Company=91-0000001 DataFile=" + TempFolder.TrimEnd('/') + "\\MISC_2015.auf RCP=1", FormsReport());
        }

        [Fact]
        public void ProcessRExportsOnlyTheEmployeesOfTheChosenFacilities()
        {
            Choose("btnOK", "91-0000001", "1", "2");
            Run("R", "2015", "btnProcess");
            Assert.Empty(Messages);
            Assert.Equal(ProcessTests.strJane, DataFile("R_2015.auf").Skip(3));
            Assert.EndsWith("Mode=Normal Form=1099-R Company=91-0000001 DataFile=" + TempFolder.TrimEnd('/') + "\\R_2015.auf RCP=1", FormsReport());
        }

        [Fact]
        public void HistoryUsesTheChosenEin()
        {
            Choose("btnOK", "92-0000002", "3");
            Run("Select", "Select", "btnHistory");
            Assert.Empty(Messages);
            Assert.Equal("FormCode=BIS049 Mode=History Form= Company=92-0000002 DataFile= RCP=0", FormsReport());
        }

        [Fact]
        public void NoEinOrCancelStartsNothing()
        {
            // A null EIN leaves the combo box with no selection, so both buttons report the same
            // message instead of starting anything.
            Choose("btnOK", null);
            Run("MISC", "2015", "btnProcess");
            Run("MISC", "2015", "btnHistory");
            Assert.Equal(new[] { "No EIN selected", "No EIN selected" }, Messages);
            Choose("btnCancel", "91-0000001", "1");
            Run("MISC", "2015", "btnProcess");
            Run("MISC", "2015", "btnHistory");
            // Cancel adds no message, so the count stays at the two from the first half, and
            // neither half writes GPConfig.ini.
            Assert.Equal(2, Messages.Count);
            Assert.False(File.Exists(TempFolder + "GPConfig.ini"));
        }
    }
}
