/*
 * Covers the run without the facility file, using the company's own EIN. Process must write the
 * full data file for each tax type and start the forms program, and History must start it without
 * a data file. Validation and a blank payer TIN must stop both. The payer, first recipient and
 * strJane lines are internal so that FacilityTests can reuse them as expected output.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace LorroFen.Tests
{
    public class ProcessTests : GPTestBase
    {
        /// <summary>
        /// Lines are compared exactly, so every empty field between tabs counts.
        /// </summary>
        internal const string strPayer = "PYR\t12-3456789\tFabrikam, Inc.\t\t\t\t\t\t1 Main St\tFargo\tND\t58102\t7015550100\t\tHead Office\tAnn Lee\t\t7015550101\t\t\t\t";
        internal const string strAcme = "RCP\t11-1111111\t1\tAcme Corp\t\t\t\tBob\t\t2 Oak St\t\tFargo\tND\t58103\tA-1\t\t\t\t\t\t\t\t";
        const string strMaple = "RCP\t22-2222222\t1\tMaple Ltd\t\t\t\tSue\t\t3 Elm Rd\t\tToronto\t\t\tA-2\t\t\tCanada\tM5V 2T6\tCA\t\t\t";

        internal static readonly string[] strJane = { "RCP\t111-11-1111\t2\t\tJane\tQ\tDoe\t\t\t5 Pine St\t\tFargo\tND\t58104\t\t\t\t\t\t\t\t\t",
            "RRG\t1000.00\t800.00\t\t\t0.00\t160.00\t0.00\t0.00\t7\tX\t0.00\t0.00\t100.00\t\t", "RRS\tND\t\t800.00\t160.00" };

        /// <summary>
        /// Each row gives the tax type as listed in cmbTaxType, the form name the forms report must
        /// show and the lines expected after the payer line. The R row is the shared strJane lines
        /// plus the second employee's two lines.
        /// </summary>
        public static TheoryData<string, string, string[]> Types = new TheoryData<string, string, string[]>
        {
            { "DIV", "1099-DIV", new[] { strAcme, "RDG\t100.12\t10.00\t0\t\t0\t0\t0\t0\t0\t0\t0\t\t\t",
                strMaple, "RDG\t0\t0\t0\t\t0\t0\t5.00\t0\t0\t0\t0\t\t\t", "RDF\tCanada\t40.00\t5.00" } },
            { "INT", "1099-INT", new[] { strAcme, "RIG\t50.00\t0\t0\t0\t0\t0\t7.50\t\t", strMaple, "RIG\t0\t12.00\t0\t0\t0\t0\t0\t\t" } },
            { "MISC", "1099-MISC", new[] { strAcme, "RMG\t100.12\t0\t0\t20.00\t0\t0\t500.00\t0\t\t0\t0\t0\t\t0\t0\t", "RMS\tND\t\t600.12\t30.00",
                strMaple, "RMG\t0\t0\t0\t0\t0\t0\t250.50\t0\t\t0\t0\t0\t\t0\t0\t", "RMS\tON\t\t250.50\t0" } },
            // E2 has no 'PRIMARY' address, so its address fields and its RRS line are left out.
            { "R", "1099-R", strJane.Concat(new[] {
                "RCP\t222-22-2222\t2\t\tRaj\tK\tPatel\t\t\t\t\t\t\t\t", "RRG\t500.00\t500.00\t\t\t0.00\t0.00\t0.00\t0.00\t1\t\t0.00\t0.00\t100.00\t\t" }).ToArray() },
        };

        [Theory]
        [MemberData(nameof(Types))]
        public void ProcessWritesTheDataFileAndStartsTheFormsProgram(string strTaxType, string strForm, string[] strRecipients)
        {
            Run(strTaxType, "2015", "btnProcess");
            string strDataFile = strTaxType + "_2015.auf";
            Assert.Empty(Messages);
            // The whole file is compared: a version line, a date line for the year, the payer
            // line, then the row's lines in order.
            Assert.Equal(new[] { "VER\t2.09\tMicrosoft Great Plains Business Solutions\tMicrosoft Dynamics Great Plains 2010",
                "DAT\t2015\t\t\t1/1/2015\t12/31/2015", strPayer }.Concat(strRecipients), DataFile(strDataFile));
            Assert.Equal("GPD001", new INIFile(TempFolder + "GPConfig.ini").Read("CONFIG", "Vendor"));
            // RCP is the number of recipient lines. For DIV, two of its five lines start with
            // "RCP", so the report must end with RCP=2.
            Assert.Equal("FormCode=GPD001 Mode=Normal Form=" + strForm + " Company=12-3456789 DataFile=" + TempFolder.TrimEnd('/') + "\\" + strDataFile + " RCP=" + strRecipients.Count(l => l.StartsWith("RCP")), FormsReport());
        }

        [Fact]
        public void HistoryStartsTheFormsProgramInHistoryMode()
        {
            Run("Select", "Select", "btnHistory");
            Assert.Empty(Messages);
            Assert.Equal("GPD001", new INIFile(TempFolder + "GPConfig.ini").Read("CONFIG", "Vendor"));
            Assert.Equal("FormCode=GPD001 Mode=History Form= Company=12-3456789 DataFile= RCP=0", FormsReport());
        }

        [Fact]
        public void ValidationNamesWhatIsStillOnSelect()
        {
            Run("MISC", "Select", "btnProcess");
            // Each combo box still on Select is named, followed by a space and a newline. With
            // only the year unset, that gives the single line "Year \n".
            Assert.Equal(new[] { "Year \n" }, Messages);
            Run("Select", "Select", "btnProcess");
            Assert.Equal("1099 Tax Type \nYear \n", Messages[1]);
            // The constructor removed the temp folder, so its absence shows that neither failed
            // run wrote anything.
            Assert.False(Directory.Exists(TempFolder));
        }

        [Fact]
        public void MissingPayerTinStopsProcessAndHistory()
        {
            // A TIN of spaces only counts as missing, for History as well as Process.
            Sql("UPDATE DYNAMICS.SY01500 SET TAXREGTN = '  '");
            Run("MISC", "2015", "btnProcess");
            Run("MISC", "2015", "btnHistory");
            Assert.Equal(Enumerable.Repeat("Incorrect or missing Payer TIN in SY_Company_MSTR (SY01500)", 2), Messages);
            Assert.False(File.Exists(TempFolder + "GPConfig.ini"));
        }
    }
}
