/*
 * Checks the window's start-up and its INI handling. It covers what the two lists offer, that
 * Cancel disposes the window, that a missing INI file makes the first Open ask for the forms
 * program and store its paths, and that INIFile keeps unrelated lines when writing. Each test
 * relies on the base constructor having rewritten the INI file and cleared the temp folder.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace LorroFen.Tests
{
    public class WindowTests : GPTestBase
    {
        [Fact]
        public void HostMenuOpensTheWindowAndCancelClosesIt()
        {
            GPParameterSelection oWindow = Open();
            ComboBox cmbTaxType = Field<ComboBox>(oWindow, "cmbTaxType");
            // Items are compared through GetItemText, that is, as displayed.
            Assert.Equal(new[] { "Select", "DIV", "INT", "MISC", "R" }, cmbTaxType.Items.Cast<object>().Select(cmbTaxType.GetItemText));
            Assert.Equal(new[] { "Select" }.Concat(Enumerable.Range(2010, 11).Select(y => y.ToString())), Field<ComboBox>(oWindow, "cmbYear").Items.Cast<string>());
            Assert.True(oWindow.Visible);
            Field<Button>(oWindow, "btnCancel").PerformClick();
            Assert.True(oWindow.IsDisposed);
        }

        [Fact]
        public void FirstOpenAsksForTheFormsProgramAndLaterOpensDoNot()
        {
            // Removing the INI file that the constructor wrote is what makes the first Open ask.
            File.Delete(IniFile);
            int intAsked = 0;
            AnswerDialog = oDialog =>
            {
                intAsked++;
                List<Control> lstControls = new List<Control> { oDialog };
                // An index loop over a growing list walks the whole control tree, because children
                // are appended while iterating; a foreach would throw on the change.
                for (int i = 0; i < lstControls.Count; i++)
                {
                    lstControls.AddRange(lstControls[i].Controls.Cast<Control>());
                }
                // The exact type check skips ComboBox subclasses, picking the editable file-name
                // box; the answer types the program's path there and presses Open.
                lstControls.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = FormsFolder + "BratalinForms.exe";
                lstControls.OfType<Button>().First(b => b.Text == "Open").PerformClick();
            };
            Open().Close();
            // Stored paths use backslashes while FormsFolder ends with '/', so the expected value
            // trims the slash and appends a backslash.
            string strAppPath = FormsFolder.TrimEnd('/') + "\\";
            Assert.Equal(strAppPath, new INIFile(IniFile).Read("General", "BratalinFormsAppPath"));
            Assert.Equal(strAppPath + "FORMS\\", new INIFile(IniFile).Read("General", "BratalinFormsPath"));
            Open().Close();
            // The second Open finds the path already stored, so the dialog was answered only once.
            Assert.Equal(1, intAsked);
        }

        [Fact]
        public void INIFileReadsAndWritesKeepingOtherLines()
        {
            string strPath = Path.Combine(GPFolder, "rules.ini");
            File.Delete(strPath);
            INIFile oIni = new INIFile(strPath);
            // A file that does not exist reads as an empty string.
            Assert.Equal("", oIni.Read("General", "Key"));
            File.WriteAllText(strPath, "; note\n[General]\nA=1\nKey = old\n\n[Other]\nKey=other\n");
            // Section and key names match regardless of case, and spaces around '=' are trimmed
            // from both key and value.
            Assert.Equal("old", oIni.Read("general", "KEY"));
            Assert.Equal("", oIni.Read("General", "Missing"));
            Assert.Equal("", oIni.Read("Missing", "Key"));
            oIni.Write("General", "Key", "new");
            oIni.Write("Other", "B", "2");
            oIni.Write("New", "C", "3");
            // An existing key is rewritten in place without spaces, and a new key goes after its
            // section's last entry. A new section is appended at the end, while comments and blank
            // lines stay where they were.
            Assert.Equal(new[] { "; note", "[General]", "A=1", "Key=new", "", "[Other]", "Key=other", "B=2", "[New]", "C=3" }, File.ReadAllLines(strPath));
        }
    }
}
