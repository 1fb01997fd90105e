/*
 * Lets a Dynamics GP user pick a 1099 form type and a year. It exports the matching payer,
 * recipient and amount data from the company database into a tab-separated .auf file in a temp
 * folder, then starts an external forms executable on that file. The constructor finds the
 * executable's folder from an ini file, asking the user once and saving the answer. It also checks
 * whether BSSI39.DIC exists and builds the SQL connection string from Dexterity globals.
 * btnProcess_Click validates the two combo boxes and writes the data file record by record. It
 * then calls WriteConfigFile to write GPConfig.ini beside the data file and launches the
 * executable with that config path, while btnHistory_Click skips the data file and launches it in
 * history mode. b_BinaryStreamInstalled, set once in the constructor, switches the payer TIN
 * source, every SQL query, the box-number column and the form code passed on the command line.
 */
using System;
using System.Collections;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Data.SqlClient;

using Microsoft.Dexterity.Applications;
using Microsoft.Dexterity.Applications.DynamicsDictionary;

namespace LorroFen
{
    public partial class GPParameterSelection : Microsoft.Dexterity.Shell.DexUIForm
    {
        /// <summary>
        /// Filled in the constructor from Dexterity globals and kept so GetPayerTIN can build a
        /// second connection string, to the DYNAMICS catalog, with the same server and credentials.
        /// </summary>
        string sDatabase = string.Empty;
        string sServer = string.Empty;
        string sUserID = string.Empty;
        string sPassword = string.Empty;
        /// <summary>
        /// Folder of the forms executable, always ending in a backslash. It is read from the ini
        /// file or taken from the user's file choice, and it is used to start the executable and as
        /// the output folder when Path.GetTempPath returns an empty string.
        /// </summary>
        string strAppPath = string.Empty;
        /// <summary>
        /// Connection string for the company database; it stays empty if the constructor threw
        /// before building it. GetPayerTIN swaps it for the DYNAMICS catalog during its query and
        /// puts it back afterwards.
        /// </summary>
        internal string strConn = string.Empty;
      
        /// <summary>
        /// True when BSSI39.DIC sits in the GP folder. When set, the payer EIN and the facility
        /// filter come from BinaryStreamDlg, recipients and amounts are read through the
        /// B3920200/B3980200 joins, and form code BIS049 replaces GPD001.
        /// </summary>
        bool b_BinaryStreamInstalled = false;
        /// <summary>
        /// All setup runs in one try block, and the order matters. The GP folder is derived first
        /// and then the ini folder, the executable path comes from that ini, and the connection
        /// string is built last from Dexterity globals.
        /// </summary>
        public GPParameterSelection()
        {
            try
            {
                // The controls must exist before FillTaxType binds cmbTaxType and before cmbYear
                // gets index 0. Index 0 is the 'Select' placeholder in both combos, which
                // Validation rejects.
                InitializeComponent();
                FillTaxType();
                cmbYear.SelectedIndex = 0;
                // The current directory is expected to be the GP folder itself, its Data subfolder
                // or its AddIns subfolder. Both the GP folder and the ini folder below are derived
                // from it.
                String strCurrDir = System.IO.Directory.GetCurrentDirectory();
                String strDirPath = strCurrDir;

                // Cuts off the last folder to reach the GP folder. For C:\GP\Data, removing 5
                // characters (the length of \Data) leaves C:\GP. For C:\GP\AddIns, removing 7
                // characters (\AddIns) gives the same C:\GP.
                if (strDirPath.Contains("Data"))
                {
                    strDirPath = strDirPath.Substring(0, strDirPath.Length - 5);
                }
                else
                {
                    if (strDirPath.Contains("AddIns"))
                    {
                        strDirPath = strDirPath.Substring(0, strDirPath.Length - 7);
                    }
                }

                strDirPath = strDirPath + "\\";

                // The presence of this dictionary file is the only test for
                // b_BinaryStreamInstalled, and nothing later checks it again.
                if (File.Exists(strDirPath + "BSSI39.DIC"))
                {
                    b_BinaryStreamInstalled = true;
                }


                // The ini folder is the Data subfolder. It is kept as is when the current
                // directory is already inside Data, reached from the parent when inside AddIns,
                // and appended otherwise. For example, C:\GP\AddIns becomes C:\GP\Data\.
                String strConfigDir = strCurrDir;
                if (strConfigDir.Contains("Data"))
                {
                    strConfigDir = strConfigDir + "\\";
                }
                else
                {
                    if (strConfigDir.Contains("AddIns"))
                    {
                        strConfigDir = strConfigDir.Substring(0, strConfigDir.Length - 7);
                        strConfigDir = strConfigDir + "\\Data\\";
                    }
                    else
                        strConfigDir = strConfigDir + "\\Data\\";
                }
        
                // Dex.ini is preferred. When it is absent, a second ini file in the same folder is
                // used to hold the executable path.
                String strDexFile = strConfigDir + "Dex.ini";
                if (!File.Exists(strDexFile))
                {
                    strDexFile = strConfigDir + "Bratalin_1099.ini";
                }

                INIFile oDexFile = new INIFile(strDexFile);
                // An empty value means no path has been stored yet. The user is then asked once,
                // and the answer is saved for later runs.
                strAppPath = oDexFile.Read("General", "BratalinFormsAppPath");
                if (strAppPath == "")
                {

                    openFileDialog1.Title = "Find and select the BratalinForms.exe file";
                    openFileDialog1.Filter = "EXE files (*.exe)|*.exe";
                    openFileDialog1.InitialDirectory = "C:\\";
                    openFileDialog1.FileName = "";
                    // The dialog result itself is not checked. An empty FileName, whether from
                    // Cancel or from no choice, is what ends setup.
                    openFileDialog1.ShowDialog();
                    if (openFileDialog1.FileName == "")
                    {
                        MessageBox.Show("No file selected");
                        // Returning here ends construction early, so strConn is never built for
                        // this instance and stays empty.
                        this.Close();
                        return;
                    }
                    strAppPath = openFileDialog1.FileName;
                    // Only the folder is kept, with a trailing backslash added. For
                    // C:\Apps\Forms\X.exe the stored path is C:\Apps\Forms\, and
                    // C:\Apps\Forms\FORMS\ is saved as a second key.
                    DirectoryInfo directory = System.IO.Directory.GetParent(strAppPath);
                    strAppPath = directory.ToString() + "\\";
                    oDexFile.Write("General", "BratalinFormsAppPath", strAppPath);
                    oDexFile.Write("General", "BratalinFormsPath", strAppPath + "FORMS\\");
                }
                // GetServerNameWithInstance is reached through the SyBackupRestore form's
                // functions. The form object is fetched only to call it and get the server name
                // including any instance part.
                SyBackupRestoreForm oSybackup = Dynamics.Forms.SyBackupRestore;
                sServer = oSybackup.Functions.GetServerNameWithInstance.Invoke();
                sDatabase = Dynamics.Globals.IntercompanyId.Value;
                sUserID = Dynamics.Globals.UserId.Value.ToString();
                sPassword = Dynamics.Globals.SqlPassword.Value.ToString();
                // Uses SQL authentication with the GP user ID and SQL password. The intercompany
                // ID is the Initial Catalog, so every company query in this class runs against the
                // signed-in company's database.
                strConn = "Data Source=" + sServer + ";Integrated Security=FALSE;user id=" + sUserID + ";password=" + sPassword + ";Initial Catalog=" + sDatabase;
            }
            catch (Exception ex)
            {
                // A failure during setup only shows its message. The form is still created,
                // possibly with strAppPath or strConn left empty.
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Binds cmbTaxType to a fixed table. Its Value strings "2" to "5" are compared throughout
        /// the class to pick queries, summary layouts and the Form key, and its first row is the
        /// placeholder Validation rejects by index.
        /// </summary>
        private void FillTaxType()
        {
            try
            {
                DataTable table = new DataTable();
                table.Columns.Add("TaxType");
                table.Columns.Add("Value");
                DataRow firstRow = table.NewRow();
                firstRow["TaxType"] = "Select";
                firstRow["Value"] = "0";
                table.Rows.Add(firstRow);

                DataRow dividendRow = table.NewRow();
                dividendRow["TaxType"] = "DIV";
                dividendRow["Value"] = "2";
                table.Rows.Add(dividendRow);

                DataRow interestRow = table.NewRow();
                interestRow["TaxType"] = "INT";
                interestRow["Value"] = "3";
                table.Rows.Add(interestRow);

                DataRow otherIncomeRow = table.NewRow();
                otherIncomeRow["TaxType"] = "MISC";
                otherIncomeRow["Value"] = "4";
                table.Rows.Add(otherIncomeRow);

                DataRow retirementRow = table.NewRow();
                retirementRow["TaxType"] = "R";
                retirementRow["Value"] = "5";
                table.Rows.Add(retirementRow);
                
                
                // After this binding SelectedItem is a DataRowView, which btnProcess_Click casts
                // to read the TaxType text for the file name. SelectedValue returns the Value
                // string.
                cmbTaxType.DataSource = table;
                cmbTaxType.DisplayMember = "TaxType";
                cmbTaxType.ValueMember = "Value";

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Reads the company's tax registration number from SY01500 in the DYNAMICS system
        /// database. The row is matched on the current company ID and LOCATNID 'Primary'.
        /// </summary>
        private string GetPayerTIN(string strState)
        {
            // The company connection string is saved here and restored after the query, so strConn
            // is unchanged once the method returns normally.
            string strCompanyConn = strConn;

            strConn = "Data Source=" + sServer + ";Integrated Security=FALSE;user id=" + sUserID + ";password=" + sPassword + ";Initial Catalog=DYNAMICS";

            String sCMD = "Select TAXREGTN from SY01500 where CMPANYID=" + Dynamics.Globals.CompanyId.Value.ToString() + " and LOCATNID='Primary'";

            var conn = new SqlConnection(strConn);
            var cmdSelect = new SqlCommand(sCMD, conn);
            conn.Open();
            // ExecuteScalar gives the first column of the first row, or null when no row matches.
            var obj = cmdSelect.ExecuteScalar();
            conn.Close();
            conn.Dispose();

            strConn = strCompanyConn;

            // No matching row also ends as an empty string, because Convert.ToString of a null
            // object returns String.Empty. Callers treat an empty or all-space result as a missing
            // TIN.
            if (obj != DBNull.Value)
            {
                return Convert.ToString(obj);
            }
            else
            {
                return "";
            }


        }
        /// <summary>
        /// Writes its lines in this order: the VER and DAT headers, one PYR payer line, then for
        /// each recipient an RCP line followed by that form's amount lines (RDG/RDF, RIG, RMG/RMS
        /// or RRG/RRS). Every line is tab-separated and ends with \r\n.
        /// </summary>
        private void btnProcess_Click(object sender, EventArgs e)
        {
            String strCMD;
            String strFileName = String.Empty;
            String strPayerTIN = String.Empty;
            String strFormCode = String.Empty;
            String sDirPath = String.Empty;
            
            //For 1099_DIV
            decimal decPart1 = 0;
            decimal decPart2 = 0;
            decimal decPart3 = 0;
            decimal decPart4 = 0;
            decimal decPart5 = 0;
            decimal decPart6 = 0;
            decimal decPart7 = 0;
            decimal decPart8 = 0;
            decimal decPart9 = 0;
            decimal decPart10 = 0;
            decimal decPart11 = 0;
            // Holds box-10 amounts only for recipients whose COUNTRY is not USA. It feeds the RDF
            // line.
            decimal decPart9Foreign = 0;


            //For 1099_INT
            decimal decPartInt1 = 0;
            decimal decPartInt3 = 0;
            decimal decPartInt4 = 0;
            decimal decPartInt6 = 0;
            decimal decPartInt8 = 0;
            decimal decPartInt14 = 0;
            decimal decPartInt10 = 0;

            String strConfigFile = string.Empty;

            //1099-MISC
            decimal decPartM1 = 0;
            decimal decPartM2 = 0;
            decimal decPartM3 = 0;
            decimal decPartM4 = 0;
            decimal decPartM5 = 0;
            decimal decPartM6 = 0;
            decimal decPartM7 = 0;
            decimal decPartM8 = 0;
            decimal decPartM9 = 0;
            decimal decPartM10 = 0;
            decimal decPartM11 = 0;
            decimal decPartM12 = 0;
            decimal decPartM13 = 0;
            decimal decPartM14 = 0;
            // Sum of several MISC box totals, computed after the box loop. It decides, together
            // with box 14, whether an RMS line is written.
            decimal decPartM14TOTAL = 0;

            // Filled only from BinaryStreamDlg's selected facilities. It feeds the OR filters of
            // the recipient and amount queries.
            ArrayList arrSelectedFacility = new System.Collections.ArrayList();

            // Set to 1 when the dialog is cancelled or returns no EIN. Processing then stops after
            // the data file is closed.
            int intExit = 0;
            // Declared outside the try so the catch can close the file if any later step throws.
            StreamWriter outputFile = null;
            // Shared by every row of every recipient. Each row's rounded amount is stored here
            // before it is added to a box total.
            decimal tempAmt = 0;
           
            try
            {

                // Stops at once, writing nothing, when either combo still shows its 'Select' row.
                if (Validation())
                {
                    // Reads the company's 'Primary' address row from SY00600 for the PYR line. The
                    // same connection object is opened and closed again around every later query.
                    strCMD = "Select * from SY00600 where CMPANYID=" + Dynamics.Globals.CompanyId.Value + " and LOCATNID='Primary'";
                    var con = new SqlConnection(strConn);

                    SqlDataAdapter myDataAdapter = new SqlDataAdapter(strCMD, con);
                    DataSet companyDataSet = new DataSet();
                    con.Open();
                    myDataAdapter.Fill(companyDataSet, "SY00600");
                    con.Close();

                    // The file name is the displayed tax type plus the year, such as
                    // MISC_2018.auf. The same name is later passed to WriteConfigFile, which
                    // records it as the DataFile.
                    DataRowView myData = (DataRowView)cmbTaxType.SelectedItem;
                    strFileName = Convert.ToString(myData["TaxType"]).Trim() + "_" + Convert.ToString(cmbYear.SelectedItem).Trim() + ".auf";
                    // Same folder rule as WriteConfigFile: a fixed subfolder of the user's temp
                    // path, or strAppPath when GetTempPath returns an empty string. The two must
                    // agree, because the config file points at this path.
                    sDirPath = Path.GetTempPath();
                    if (sDirPath == string.Empty)
                    {
                        sDirPath = strAppPath;
                    }
                    else
                    {
                        sDirPath = sDirPath + "BratalinTemp\\";
                    }
                    if (!Directory.Exists(sDirPath))
                    {
                        Directory.CreateDirectory(sDirPath);
                    }
                    // StreamWriter creates or overwrites the file, so a rerun for the same type
                    // and year replaces the earlier data.
                    outputFile = new StreamWriter(sDirPath + strFileName);
                    StringBuilder strBuilder = new StringBuilder();
                    // The header and payer lines are written only when a SY00600 row exists. With
                    // no row, strPayerTIN stays empty and the recipient part still runs.
                    if ((companyDataSet.Tables.Count > 0) && (companyDataSet.Tables[0].Rows.Count > 0))
                    {
                        DataRow myRow = companyDataSet.Tables[0].Rows[0];
                        
                        //Write Header Data 
                        strBuilder.Append("VER" + "\t");
                        // The VER line holds a fixed format version and two identifying strings.
                        strBuilder.Append("2.09" + "\t");
                        strBuilder.Append("Microsoft Great Plains Business Solutions" + "\t");
                        strBuilder.Append("Microsoft Dynamics Great Plains 2010");
                        strBuilder.Append("\r");
                        strBuilder.Append("\n");
                        // The DAT line holds the year, two blank fields, then 1/1/ and 12/31/ each
                        // followed by the chosen year.
                        strBuilder.Append("DAT" + "\t");
                        strBuilder.Append(Convert.ToString(cmbYear.SelectedItem).Trim() + "\t");
                        strBuilder.Append("" + "\t");
                        strBuilder.Append("" + "\t");
                        strBuilder.Append("1/1/" + Convert.ToString(cmbYear.SelectedItem).Trim() + "\t");
                        strBuilder.Append("12/31/" + Convert.ToString(cmbYear.SelectedItem).Trim());
                        strBuilder.Append("\r");
                        strBuilder.Append("\n");
                        
                        
                        //Write Payer Data
                        strBuilder.Append("PYR" + "\t");
                        // With the dialog, the user picks the payer EIN and the facilities.
                        // Without it, the EIN comes from SY01500 through GetPayerTIN.
                        if (b_BinaryStreamInstalled)
                        {
                            BinaryStreamDlg oBinaryStreamDlg = new BinaryStreamDlg();
                            DialogResult result;
                            result = oBinaryStreamDlg.ShowDialog(this);
                            // A result other than OK, or OK with an empty EIN, sets intExit. The
                            // dialog is disposed before the exit check, so it is released on both
                            // paths.
                            if (result == DialogResult.OK)
                            {
                                strPayerTIN = oBinaryStreamDlg.SelectedEin;
                                if (strPayerTIN == "")
                                {
                                    MessageBox.Show("No EIN selected");
                                    intExit = 1;
                                }
                                else
                                {
                                    arrSelectedFacility = oBinaryStreamDlg.SelectedFacility;
                                }
                            }
                            else
                            {
                                intExit = 1;
                            }
                            oBinaryStreamDlg.Dispose();

                            if (intExit == 1)
                            {
                                // Returning here leaves the data file empty, because nothing from
                                // strBuilder has been written yet, and the executable is not
                                // started.
                                outputFile.Close();
                                return;
                            }
                        }
                        else
                        {
                            // Spaces are removed only to test for emptiness; the value as read
                            // goes into the PYR line and the config file. A TIN of three spaces
                            // gives a builder length of 0 and stops processing.
                            strPayerTIN = GetPayerTIN(Convert.ToString(myRow["STATE"]));
                            StringBuilder numberBuilder = new StringBuilder(strPayerTIN);
                            numberBuilder.Replace(" ", "");
                            if (numberBuilder.Length == 0)
                            {
                                MessageBox.Show("Incorrect or missing Payer TIN in SY_Company_MSTR (SY01500)");
                                outputFile.Close();
                                return;
                            }
                        }
                        // PYR field order: TIN, company name, five blanks, address lines, city,
                        // state, zip, phone, a blank, location name, contact, a blank, fax and
                        // three blanks.
                        strBuilder.Append(strPayerTIN + "\t");
                        // The company name comes from the Dexterity globals, not from the SY00600
                        // row.
                        strBuilder.Append(Dynamics.Globals.CompanyName.Value + "\t");
                        strBuilder.Append("" + "\t");
                        strBuilder.Append("" + "\t");
                        strBuilder.Append("" + "\t");
                        strBuilder.Append("" + "\t");
                        strBuilder.Append("" + "\t");
                        if (myRow["ADDRESS1"] != DBNull.Value)
                        {
                            strBuilder.Append(Convert.ToString(myRow["ADDRESS1"]).Trim() + "\t");
                        }
                        if (myRow["ADDRESS2"] != DBNull.Value)
                        {
                            strBuilder.Append(Convert.ToString(myRow["ADDRESS2"]).Trim() + "\t");
                        }
                        if (myRow["CITY"] != DBNull.Value)
                        {
                            strBuilder.Append(Convert.ToString(myRow["CITY"]).Trim() + "\t");
                        }
                        if (myRow["STATE"] != DBNull.Value)
                        {
                            strBuilder.Append(Convert.ToString(myRow["STATE"]).Trim() + "\t");
                        }
                        if (myRow["ZIPCODE"] != DBNull.Value)
                        {
                            strBuilder.Append(Convert.ToString(myRow["ZIPCODE"]).Trim() + "\t");
                        }
                        if (myRow["PHONE1"] != DBNull.Value)
                        {
                            strBuilder.Append(Convert.ToString(myRow["PHONE1"]).Trim() + "\t");
                        }
                        strBuilder.Append("" + "\t");
                        if (myRow["LOCATNNM"] != DBNull.Value)
                        {
                            strBuilder.Append(Convert.ToString(myRow["LOCATNNM"]).Trim() + "\t");
                        }
                        if (myRow["ADRCNTCT"] != DBNull.Value)
                        {
                            strBuilder.Append(Convert.ToString(myRow["ADRCNTCT"]).Trim() + "\t");
                        }
                        strBuilder.Append("" + "\t");

                        if (myRow["FAXNUMBR"] != DBNull.Value)
                        {
                            strBuilder.Append(Convert.ToString(myRow["FAXNUMBR"]).Trim() + "\t");
                        }
                        strBuilder.Append("" + "\t");
                        strBuilder.Append("" + "\t");
                        strBuilder.Append("" + "\t");
                        strBuilder.Append("\r");
                        strBuilder.Append("\n");
                    }
                    // Writes the header and payer lines before the recipient query runs. The
                    // builder is then replaced, so those lines are not written a second time.
                    outputFile.Write(strBuilder.ToString());

                    strBuilder = new StringBuilder();
                    // Value 5 (R) takes recipients from the payroll employee tables. Every other
                    // tax type takes vendors from the payables tables.
                    if (Convert.ToString(cmbTaxType.SelectedValue) == "5")
                    {
                        //Fetch ST-EMP in case of 1099-R
                        if (b_BinaryStreamInstalled)
                        {
                            String strConOR = "";
                            String strFacilityOR = "";
                            // Builds the facility filter. For facilities [12, 15] the loop gives
                            // "12 or B.BSSI_Facility_ID=15", and the query wraps it as
                            // (B.BSSI_Facility_ID=12 or B.BSSI_Facility_ID=15). The IDs are
                            // inserted as they are, without quotes.
                            for (int i = 0; i < arrSelectedFacility.Count; i++)
                            {
                                strFacilityOR = arrSelectedFacility[i].ToString();
                                if (i > 0)
                                {
                                    strConOR = strConOR + " or B.BSSI_Facility_ID=";
                                }
                                strConOR = strConOR + strFacilityOR;
                            }
                            // For 1099-R, the recipients are employees that have a UPR10103 row
                            // for the year. The 'PRIMARY' address is left-joined, so an employee
                            // without an address is still listed, with NULL address fields.
                            // DISTINCT lists an employee with several year rows or facilities once.
                            strCMD = "select distinct EMP.EMPLOYID, EMP.SOCSCNUM,EMP.FRSTNAME, EMP.MIDLNAME,EMP.LASTNAME,EMPADDR.ADDRESS1, EMPADDR.ADDRESS2, EMPADDR.ADDRESS3, EMPADDR.CITY, EMPADDR.STATE, EMPADDR.ZIPCODE, EMPADDR.COUNTRY,  EMPADDR.Foreign_StateProvince, EMPADDR.Foreign_Postal_Code, EMPADDR.CCode FROM UPR00100 EMP   INNER JOIN UPR10103 PR on EMP.EMPLOYID = PR.EMPLOYID  LEFT OUTER JOIN UPR00102 EMPADDR ON EMP.EMPLOYID=EMPADDR.EMPLOYID AND EMPADDR.ADRSCODE='PRIMARY' inner join B3980200 B on B.employid = EMP.EMPLOYID where PR.RPTNGYR=" + Convert.ToString(cmbYear.SelectedItem).Trim() + " and (B.BSSI_Facility_ID=" + strConOR + ")";
                        }
                        else
                        {
                            // Without the facility join, every employee with a UPR10103 row for
                            // the year becomes a recipient.
                            strCMD = "select distinct EMP.EMPLOYID, EMP.SOCSCNUM,EMP.FRSTNAME, EMP.MIDLNAME,EMP.LASTNAME,EMPADDR.ADDRESS1, EMPADDR.ADDRESS2, EMPADDR.ADDRESS3, EMPADDR.CITY, EMPADDR.STATE, EMPADDR.ZIPCODE, EMPADDR.COUNTRY,  EMPADDR.Foreign_StateProvince, EMPADDR.Foreign_Postal_Code, EMPADDR.CCode FROM UPR00100 EMP   INNER JOIN UPR10103 PR on EMP.EMPLOYID = PR.EMPLOYID  LEFT OUTER JOIN UPR00102 EMPADDR ON EMP.EMPLOYID=EMPADDR.EMPLOYID AND EMPADDR.ADRSCODE='PRIMARY' where PR.RPTNGYR=" + Convert.ToString(cmbYear.SelectedItem).Trim();
                        }

                    }
                    else
                    {
                        if (b_BinaryStreamInstalled)
                        {
                            String strCon = "";
                            String strFacility = "";
                            for (int i = 0; i < arrSelectedFacility.Count; i++)
                            {
                                strFacility = arrSelectedFacility[i].ToString();
                                if (i > 0)
                                {
                                    strCon = strCon + " or B.BSSI_Facility_ID=";
                                }
                                strCon = strCon + strFacility;
                            }
                            // Selects vendors with a positive 1099 amount on a PM30300 document
                            // dated in the year, whose default 1099 type equals the chosen value,
                            // and which are linked in B3920200 to a selected facility. DISTINCT
                            // lists a vendor with many documents once.
                            strCMD = "select distinct Ven.* from PM00200 Ven inner join PM30300 venRel on ven.vendorid = venRel.Vendorid inner join B3920200 B on B.vendorid = venRel.Vendorid where YEAR(venrel.DOCDATE)=" + Convert.ToString(cmbYear.SelectedItem).Trim() + " and venrel.deften99type=" + Convert.ToString(cmbTaxType.SelectedValue).Trim() + " and venrel.ten99amnt > 0 and (B.BSSI_Facility_ID=" + strCon + ")";
                        }
                        else
                        {
                            // Uses pm00204, keyed by year1 and ten99type, so only vendors with a
                            // positive amount for the chosen type and year are listed.
                            strCMD = "select distinct Ven.* from pm00200 Ven inner join pm00204 venRel on ven.vendorid = venRel.Vendorid where venrel.year1=" + Convert.ToString(cmbYear.SelectedItem).Trim() + " and venrel.ten99type=" + Convert.ToString(cmbTaxType.SelectedValue).Trim() + " and venrel.ten99amnt > 0";
                        }
                    }
                    
                    // Fetch Vendor Details 
                    SqlDataAdapter myDataAdapterVendor = new SqlDataAdapter(strCMD, con);
                    // Both recipient queries run on the company connection, so the UPR and PM
                    // tables are read from the signed-in company's database.
                    DataSet vendorDataSet = new DataSet();
                    con.Open();
                    myDataAdapterVendor.Fill(vendorDataSet, "VENDOR");
                    con.Close();
                    // One pass per recipient: it writes the RCP line, then queries and writes that
                    // recipient's amount lines. Zero rows give a file with only the header lines,
                    // and the executable is still started.
                    for (int i = 0; i < vendorDataSet.Tables[0].Rows.Count; i++)
                    {
                        DataRow VendorRow = vendorDataSet.Tables[0].Rows[i];
                        strBuilder.Append("RCP" + "\t");
                        // For R the recipients are employees. SSN and first, middle and last names
                        // fill the places that vendors fill with tax ID, vendor name and contact.
                        if (Convert.ToString(cmbTaxType.SelectedValue) == "5")
                        {
                            if (VendorRow["SOCSCNUM"] != DBNull.Value)
                            {
                                strBuilder.Append(Convert.ToString(VendorRow["SOCSCNUM"]).Trim() + "\t");
                            }
                            // Fixed value of the second field for employees; the vendor branch
                            // writes "1" there instead.
                            strBuilder.Append("2" + "\t");
                            strBuilder.Append("" + "\t");
                            if (VendorRow["FRSTNAME"] != DBNull.Value)
                            {
                                strBuilder.Append(Convert.ToString(VendorRow["FRSTNAME"]).Trim() + "\t");
                            }
                            if (VendorRow["MIDLNAME"] != DBNull.Value)
                            {
                                strBuilder.Append(Convert.ToString(VendorRow["MIDLNAME"]).Trim() + "\t");
                            }
                            if (VendorRow["LASTNAME"] != DBNull.Value)
                            {
                                strBuilder.Append(Convert.ToString(VendorRow["LASTNAME"]).Trim() + "\t");
                            }
                            strBuilder.Append("" + "\t");
                            strBuilder.Append("" + "\t");
                            if (VendorRow["ADDRESS1"] != DBNull.Value)
                            {
                                strBuilder.Append(Convert.ToString(VendorRow["ADDRESS1"]).Trim() + "\t");
                            }
                            if (VendorRow["ADDRESS2"] != DBNull.Value)
                            {
                                strBuilder.Append(Convert.ToString(VendorRow["ADDRESS2"]).Trim() + "\t");
                            }

                            if (VendorRow["CITY"] != DBNull.Value)
                            {
                                strBuilder.Append(Convert.ToString(VendorRow["CITY"]).Trim() + "\t");
                            }
                            // COUNTRY is compared after Trim and ToUpper, so " usa " counts as
                            // USA. For USA, state and zip fill the domestic columns and the
                            // foreign columns further on are blank. For any other country it is
                            // the reverse, with COUNTRY, ZIPCODE and CCODE in the foreign columns.
                            if (VendorRow["STATE"] != DBNull.Value)
                            {
                                if (Convert.ToString(VendorRow["COUNTRY"]).Trim().ToUpper() == "USA")
                                {
                                    strBuilder.Append(Convert.ToString(VendorRow["STATE"]).Trim() + "\t");
                                }
                                else
                                {
                                    strBuilder.Append("" + "\t");
                                }
                            }
                            if (VendorRow["ZIPCODE"] != DBNull.Value)
                            {
                                if (Convert.ToString(VendorRow["COUNTRY"]).Trim().ToUpper() == "USA")
                                {
                                    strBuilder.Append(Convert.ToString(VendorRow["ZIPCODE"]).Trim() + "\t");
                                }
                                else
                                {
                                    strBuilder.Append("" + "\t");
                                }
                            }
                            // Three blank fields separate the domestic state and zip from the
                            // foreign country, zip and code fields.
                            strBuilder.Append("" + "\t");

                            strBuilder.Append("" + "\t");
                            strBuilder.Append("" + "\t");
                            if (VendorRow["COUNTRY"] != DBNull.Value)
                            {
                                if (Convert.ToString(VendorRow["COUNTRY"]).Trim().ToUpper() == "USA")
                                {
                                    strBuilder.Append("" + "\t");
                                }
                                else
                                {
                                    strBuilder.Append(Convert.ToString(VendorRow["COUNTRY"]).Trim() + "\t");
                                }
                            }
                            if (VendorRow["ZIPCODE"] != DBNull.Value)
                            {
                                if (Convert.ToString(VendorRow["COUNTRY"]).Trim().ToUpper() == "USA")
                                {
                                    strBuilder.Append("" + "\t");
                                }
                                else
                                {
                                    strBuilder.Append(Convert.ToString(VendorRow["ZIPCODE"]).Trim() + "\t");
                                }
                            }
                            // The R query returns this column as CCode. The lookup by CCODE still
                            // finds it, because DataRow lookups by column name fall back to a
                            // case-insensitive match.
                            if (VendorRow["CCODE"] != DBNull.Value)
                            {
                                if (Convert.ToString(VendorRow["COUNTRY"]).Trim().ToUpper() == "USA")
                                {
                                    strBuilder.Append("" + "\t");
                                }
                                else
                                {
                                    strBuilder.Append(Convert.ToString(VendorRow["CCODE"]).Trim() + "\t");
                                }
                            }

                            strBuilder.Append("" + "\t");
                            strBuilder.Append("" + "\t");
                            strBuilder.Append("\r");
                            strBuilder.Append("\n");
                        }
                        else
                        {
                            // Vendor layout: tax ID, "1", vendor name, three blanks, contact, a
                            // blank, address lines and city. The same USA/foreign split is used as
                            // for employees, with ACNMVNDR right after the domestic zip.
                            if (VendorRow["TXIDNMBR"] != DBNull.Value)
                            {
                                strBuilder.Append(Convert.ToString(VendorRow["TXIDNMBR"]).Trim() + "\t");
                            }
                            strBuilder.Append("1" + "\t");
                            if (VendorRow["VENDNAME"] != DBNull.Value)
                            {
                                strBuilder.Append(Convert.ToString(VendorRow["VENDNAME"]).Trim() + "\t");
                            }
                            strBuilder.Append("" + "\t");
                            strBuilder.Append("" + "\t");
                            strBuilder.Append("" + "\t");
                            if (VendorRow["VNDCNTCT"] != DBNull.Value)
                            {
                                strBuilder.Append(Convert.ToString(VendorRow["VNDCNTCT"]).Trim() + "\t");
                            }
                            strBuilder.Append("" + "\t");
                            if (VendorRow["ADDRESS1"] != DBNull.Value)
                            {
                                strBuilder.Append(Convert.ToString(VendorRow["ADDRESS1"]).Trim() + "\t");
                            }
                            if (VendorRow["ADDRESS2"] != DBNull.Value)
                            {
                                strBuilder.Append(Convert.ToString(VendorRow["ADDRESS2"]).Trim() + "\t");
                            }
                            if (VendorRow["CITY"] != DBNull.Value)
                            {
                                strBuilder.Append(Convert.ToString(VendorRow["CITY"]).Trim() + "\t");
                            }
                            if (VendorRow["STATE"] != DBNull.Value)
                            {
                                if (Convert.ToString(VendorRow["COUNTRY"]).Trim().ToUpper() == "USA")
                                {
                                    strBuilder.Append(Convert.ToString(VendorRow["STATE"]).Trim() + "\t");
                                }
                                else
                                {
                                    strBuilder.Append("" + "\t");
                                }
                            }
                            if (VendorRow["ZIPCODE"] != DBNull.Value)
                            {
                                if (Convert.ToString(VendorRow["COUNTRY"]).Trim().ToUpper() == "USA")
                                {
                                    strBuilder.Append(Convert.ToString(VendorRow["ZIPCODE"]).Trim() + "\t");
                                }
                                else
                                {
                                    strBuilder.Append("" + "\t");
                                }
                            }
                            // ACNMVNDR is written as it is read, with no country test.
                            if (VendorRow["ACNMVNDR"] != DBNull.Value)
                            {
                                strBuilder.Append(Convert.ToString(VendorRow["ACNMVNDR"]).Trim() + "\t");
                            }
                            strBuilder.Append("" + "\t");
                            strBuilder.Append("" + "\t");
                            if (VendorRow["COUNTRY"] != DBNull.Value)
                            {
                                if (Convert.ToString(VendorRow["COUNTRY"]).Trim().ToUpper() == "USA")
                                {
                                    strBuilder.Append("" + "\t");
                                }
                                else
                                {
                                    strBuilder.Append(Convert.ToString(VendorRow["COUNTRY"]).Trim() + "\t");
                                }
                            }
                            if (VendorRow["ZIPCODE"] != DBNull.Value)
                            {
                                if (Convert.ToString(VendorRow["COUNTRY"]).Trim().ToUpper() == "USA")
                                {
                                    strBuilder.Append("" + "\t");
                                }
                                else
                                {
                                    strBuilder.Append(Convert.ToString(VendorRow["ZIPCODE"]).Trim() + "\t");
                                }
                            }
                            if (VendorRow["CCODE"] != DBNull.Value)
                            {
                                if (Convert.ToString(VendorRow["COUNTRY"]).Trim().ToUpper() == "USA")
                                {
                                    strBuilder.Append("" + "\t");
                                }
                                else
                                {
                                    strBuilder.Append(Convert.ToString(VendorRow["CCODE"]).Trim() + "\t");
                                }
                            }
                            strBuilder.Append("" + "\t");
                            strBuilder.Append("" + "\t");
                            strBuilder.Append("\r");
                            strBuilder.Append("\n");
                        }

                        // Fetch Summary Records for each Vendor
                        outputFile.Write(strBuilder.ToString());
                        // Replacing the builder after each flush keeps each recipient's text from
                        // being written twice.
                        strBuilder = new StringBuilder();

                        DataSet recordDataSet = null;
                        if (Convert.ToString(cmbTaxType.SelectedValue) == "5")
                        {
                            // For R the amounts come from the employee's UPR10103 row for the
                            // year. EMPLOYID is passed as a parameter, while the year is part of
                            // the command text.
                            strCMD = "SELECT RPTNGYR, LASTNAME, FRSTNAME, MIDLNAME, ADDRESS1, ADDRESS2, ADDRESS3, CITY, STATE, ZIPCODE, EMPLOYID, SOCSCNUM, DEPRTMNT,  GROSDIST, TXBAMNDT, TAMD1099, TOTDSTCB, CAPTLGAIN, FEDITXWH, EMPLECTR, NTREALAP, DSTCODE1, DSTCODE2, DSTCODE3, IRASEPCB,   OTAM1099, OTPC1099, TTLTDSTPC, STATWGS1, STATWGS2, STAINTX1, STAINTX2, STATECD1, STATECD2, ESTIDNR1, ESTIDBR2, LCLWGES1,   LCLWGS2, LCLINTX2, LCLINTX1, LCLCODE1, LCLCODE2, Y1099RFC, EMPLSUFF  FROM UPR10103 where RPTNGYR=" + Convert.ToString(cmbYear.SelectedItem).Trim() + " and EMPLOYID=@EMPLOYID";

                            SqlCommand cmdSelectSummary = new SqlCommand(strCMD, con);
                            cmdSelectSummary.Parameters.AddWithValue("@EMPLOYID", Convert.ToString(VendorRow["EMPLOYID"]));
                            SqlDataAdapter myDataAdapterSummary = new SqlDataAdapter(cmdSelectSummary);
                            recordDataSet = new DataSet();
                            con.Open();
                            myDataAdapterSummary.Fill(recordDataSet, "UPR10103");
                            con.Close();
                        }
                        else
                        {
                            // Rebuilds the same facility filter as the recipient query, once for
                            // each vendor.
                            if (b_BinaryStreamInstalled)
                            {
                                String strCon = "";
                                String strFacility = "";
                                for (int j = 0; j < arrSelectedFacility.Count; j++)
                                {
                                    strFacility = arrSelectedFacility[j].ToString();
                                    if (j > 0)
                                    {
                                        strCon = strCon + " or B.BSSI_Facility_ID=";
                                    }
                                    strCon = strCon + strFacility;
                                }
                                // Reads posted PM30300 documents for this vendor with a positive
                                // 1099 amount dated in the year and a B3920200 row in a selected
                                // facility. The box number comes back as DEFTEN99BOXNUMBER.
                                strCMD = "SELECT P.VCHRNMBR, P.VENDORID, P.DEFTEN99BOXNUMBER, P.TEN99AMNT FROM PM30300 AS P WHERE EXISTS (SELECT DISTINCT VCHRNMBR FROM B3920200 AS B WHERE B.VCHRNMBR=P.VCHRNMBR and B.VENDORID=P.VENDORID and P.POSTED=1 and P.TEN99AMNT > 0 and YEAR(P.DOCDATE)=" + Convert.ToString(cmbYear.SelectedItem).Trim() + " and B.VENDORID=@VENDORID and (B.BSSI_Facility_ID=" + strCon + "))";
                            }
                            else
                            {
                                // Without the dialog, each amount row comes from pm00204, already
                                // limited to the chosen type and year, with its box in
                                // TEN99BOXNUMBER.
                                strCMD = "select TEN99BOXNUMBER, TEN99AMNT from pm00204 where vendorid=@VENDORID  and year1=" + Convert.ToString(cmbYear.SelectedItem).Trim() + " and ten99type=" + Convert.ToString(cmbTaxType.SelectedValue) + " and ten99amnt > 0 order by TEN99BOXNUMBER";
                            }

                            SqlCommand cmdSelectSummary = new SqlCommand(strCMD, con);
                            cmdSelectSummary.Parameters.AddWithValue("@VENDORID", Convert.ToString(VendorRow["VENDORID"]));
                            SqlDataAdapter myDataAdapterSummary = new SqlDataAdapter(cmdSelectSummary);
                            recordDataSet = new DataSet();
                            con.Open();
                            myDataAdapterSummary.Fill(recordDataSet, "TEN99VENRECORD");
                            con.Close();
                        }

                        // The totals are declared outside the recipient loop, so they are zeroed
                        // here for each recipient.
                        if (Convert.ToString(cmbTaxType.SelectedValue) == "2")
                        {
                            decPart1 = 0;
                            decPart2 = 0;
                            decPart3 = 0;
                            decPart4 = 0;
                            decPart5 = 0;
                            decPart6 = 0;
                            decPart7 = 0;
                            decPart8 = 0;
                            decPart9 = 0;
                            decPart10 = 0;
                            decPart11 = 0;
                            decPart9Foreign = 0;

                            // Picks the box column that the amount query above actually returned:
                            // DEFTEN99BOXNUMBER from PM30300 or TEN99BOXNUMBER from pm00204.
                            String strBoxNo = "TEN99BOXNUMBER";
                            if (b_BinaryStreamInstalled)
                            {
                                strBoxNo = "DEFTEN99BOXNUMBER";
                            }
                            String strGroupCode = string.Empty;
                            for (int j = 0; j < recordDataSet.Tables[0].Rows.Count; j++)
                            {
                                DataRow TEN99Row = recordDataSet.Tables[0].Rows[j];

                                // Rows with a NULL box number add nothing to any total.
                                if (TEN99Row[strBoxNo] != DBNull.Value)
                                {
                                    if (TEN99Row["TEN99AMNT"] != DBNull.Value)
                                    {
                                        // Each row is rounded to two places before it is summed,
                                        // using Math.Round's default round-half-to-even rule. For
                                        // example, 100.004 and 50.005 become 100.00 and 50.00, for
                                        // a total of 150.00.
                                        tempAmt = Math.Round(Convert.ToDecimal(TEN99Row["TEN99AMNT"]), 2);
                                    }
                                    //Make sum of Amount 
                                    switch (Convert.ToInt32(TEN99Row[strBoxNo]))
                                    {
                                        // Box numbers map to totals out of numeric order: box 2 to
                                        // decPart11, box 3 to decPart2, box 6 to decPart3, and so
                                        // on. The RDG field order below depends on this mapping,
                                        // and numbers outside 1 to 12 are ignored.
                                        case 1:
                                            decPart1 = decPart1 + tempAmt;
                                            break;
                                        case 2:
                                            decPart11 = decPart11 + tempAmt;
                                            break;
                                        case 3:
                                            decPart2 = decPart2 + tempAmt;
                                            break;
                                        case 4:
                                            decPart4 = decPart4 + tempAmt;
                                            break;
                                        case 5:
                                            decPart5 = decPart5 + tempAmt;
                                            break;
                                        case 6:
                                            decPart3 = decPart3 + tempAmt;
                                            break;
                                        case 7:
                                            decPart6 = decPart6 + tempAmt;
                                            break;
                                        case 8:
                                            decPart7 = decPart7 + tempAmt;
                                            break;
                                        case 9:
                                            decPart8 = decPart8 + tempAmt;
                                            break;
                                        // Box 10 is counted only for recipients outside the USA;
                                        // for USA recipients it is not added anywhere.
                                        case 10:
                                            if (Convert.ToString(VendorRow["COUNTRY"]).Trim().ToUpper() != "USA")
                                            {
                                                decPart9Foreign = decPart9Foreign + tempAmt;
                                            }
                                            break;
                                        case 11:
                                            decPart9 = decPart9 + tempAmt;
                                            break;
                                        case 12:
                                            decPart10 = decPart10 + tempAmt;
                                            break;
                                        default:
                                            break;
                                    }
                                }
                            }
                            // RDG fields in order: decPart1, decPart2, decPart3, a blank,
                            // decPart4, decPart6 through decPart11, then two blanks.
                            strBuilder.Append("RDG" + "\t");
                            strBuilder.Append(decPart1.ToString() + "\t");
                            strBuilder.Append(decPart2.ToString() + "\t");
                            strBuilder.Append(decPart3.ToString() + "\t");
                            strBuilder.Append("" + "\t");
                            strBuilder.Append(decPart4.ToString() + "\t");
                            strBuilder.Append(decPart6.ToString() + "\t");
                            strBuilder.Append(decPart7.ToString() + "\t");
                            strBuilder.Append(decPart8.ToString() + "\t");
                            strBuilder.Append(decPart9.ToString() + "\t");
                            strBuilder.Append(decPart10.ToString() + "\t");
                            strBuilder.Append(decPart11.ToString() + "\t");
                            strBuilder.Append("" + "\t");
                            strBuilder.Append("" + "\t");
                            strBuilder.Append("\r");
                            strBuilder.Append("\n");
                            // An RDF line is added only when the foreign box-10 total or decPart7
                            // is positive. It carries the country, the foreign amount and
                            // decPart7.
                            if (decPart9Foreign > 0 || decPart7 > 0)
                            {
                                strBuilder.Append("RDF" + "\t");
                                strBuilder.Append(Convert.ToString(VendorRow["COUNTRY"]).Trim() + "\t");
                                strBuilder.Append(decPart9Foreign.ToString() + "\t");
                                strBuilder.Append(decPart7.ToString());
                                strBuilder.Append("\r");
                                strBuilder.Append("\n");
                            }
                        }
                        // The INT totals are zeroed for each recipient, the same as for DIV.
                        if (Convert.ToString(cmbTaxType.SelectedValue) == "3")
                        {
                            decPartInt1 = 0;
                            decPartInt3 = 0;
                            decPartInt4 = 0;
                            decPartInt6 = 0;
                            decPartInt8 = 0;
                            decPartInt14 = 0;
                            decPartInt10 = 0;

                            String strBoxNo = "TEN99BOXNUMBER";
                            if (b_BinaryStreamInstalled)
                            {
                                strBoxNo = "DEFTEN99BOXNUMBER";
                            }
                            for (int j = 0; j < recordDataSet.Tables[0].Rows.Count; j++)
                            {
                                DataRow TEN99Row = recordDataSet.Tables[0].Rows[j];
                                if (TEN99Row[strBoxNo] != DBNull.Value)
                                {
                                    if (TEN99Row["TEN99AMNT"] != DBNull.Value)
                                    {
                                        tempAmt = Math.Round(Convert.ToDecimal(TEN99Row["TEN99AMNT"]), 2);
                                    }
                                    //Make sum of Amount 
                                    switch (Convert.ToInt32(TEN99Row[strBoxNo]))
                                    {
                                        // Box 2 goes to decPartInt3, box 3 to decPartInt4, and so
                                        // on. Box 6 and any number past 8 fall to default and are
                                        // not written.
                                        case 1:
                                            decPartInt1 = decPartInt1 + tempAmt;
                                            break;
                                        case 2:
                                            decPartInt3 = decPartInt3 + tempAmt;
                                            break;
                                        case 3:
                                            decPartInt4 = decPartInt4 + tempAmt;
                                            break;
                                        case 4:
                                            decPartInt6 = decPartInt6 + tempAmt;
                                            break;
                                        case 5:
                                            decPartInt8 = decPartInt8 + tempAmt;
                                            break;
                                        case 7:
                                            decPartInt14 = decPartInt14 + tempAmt;
                                            break;
                                        case 8:
                                            decPartInt10 = decPartInt10 + tempAmt;
                                            break;
                                        default:
                                            break;
                                    }
                                }
                            }
                            // RIG fields: the totals for boxes 1, 2, 3, 4, 5, 7 and 8 in that
                            // order, then one blank field.
                            strBuilder.Append("RIG" + "\t");
                            strBuilder.Append(decPartInt1.ToString() + "\t");
                            strBuilder.Append(decPartInt3.ToString() + "\t");
                            strBuilder.Append(decPartInt4.ToString() + "\t");
                            strBuilder.Append(decPartInt6.ToString() + "\t");
                            strBuilder.Append(decPartInt8.ToString() + "\t");
                            strBuilder.Append(decPartInt14.ToString() + "\t");
                            strBuilder.Append(decPartInt10.ToString() + "\t");
                            strBuilder.Append("" + "\t");
                            strBuilder.Append("\r");
                            strBuilder.Append("\n");
                        }

                        // The MISC totals are zeroed for each recipient, including the total that
                        // decides the RMS line.
                        if (Convert.ToString(cmbTaxType.SelectedValue) == "4")
                        {
                            decPartM1 = 0;
                            decPartM2 = 0;
                            decPartM3 = 0;
                            decPartM4 = 0;
                            decPartM5 = 0;
                            decPartM6 = 0;
                            decPartM7 = 0;
                            decPartM8 = 0;
                            decPartM9 = 0;
                            decPartM10 = 0;
                            decPartM11 = 0;
                            decPartM12 = 0;
                            decPartM13 = 0;
                            decPartM14 = 0;
                            decPartM14TOTAL = 0;

                            String strBoxNo = "TEN99BOXNUMBER";
                            if (b_BinaryStreamInstalled)
                            {
                                strBoxNo = "DEFTEN99BOXNUMBER";
                            }

                            for (int j = 0; j < recordDataSet.Tables[0].Rows.Count; j++)
                            {
                                DataRow TEN99Row = recordDataSet.Tables[0].Rows[j];
                                if (TEN99Row[strBoxNo] != DBNull.Value)
                                {
                                    if (TEN99Row["TEN99AMNT"] != DBNull.Value)
                                    {
                                        tempAmt = Math.Round(Convert.ToDecimal(TEN99Row["TEN99AMNT"]), 2);
                                    }
                                    //Make sum of Amount 
                                    switch (Convert.ToInt32(TEN99Row[strBoxNo]))
                                    {
                                        // MISC boxes 1 to 14 map one to one onto decPartM1 to
                                        // decPartM14; other numbers are ignored.
                                        case 1:
                                            decPartM1 = decPartM1 + tempAmt;
                                            break;
                                        case 2:
                                            decPartM2 = decPartM2 + tempAmt;
                                            break;
                                        case 3:
                                            decPartM3 = decPartM3 + tempAmt;
                                            break;
                                        case 4:
                                            decPartM4 = decPartM4 + tempAmt;
                                            break;
                                        case 5:
                                            decPartM5 = decPartM5 + tempAmt;
                                            break;
                                        case 6:
                                            decPartM6 = decPartM6 + tempAmt;
                                            break;
                                        case 7:
                                            decPartM7 = decPartM7 + tempAmt;
                                            break;
                                        case 8:
                                            decPartM8 = decPartM8 + tempAmt;
                                            break;
                                        case 9:
                                            decPartM9 = decPartM9 + tempAmt;
                                            break;
                                        case 10:
                                            decPartM10 = decPartM10 + tempAmt;
                                            break;
                                        case 11:
                                            decPartM11 = decPartM11 + tempAmt;
                                            break;
                                        case 12:
                                            decPartM12 = decPartM12 + tempAmt;
                                            break;
                                        case 13:
                                            decPartM13 = decPartM13 + tempAmt;
                                            break;
                                        case 14:
                                            decPartM14 = decPartM14 + tempAmt;
                                            break;

                                        default:
                                            break;

                                    }
                                }
                            }
                            // This total leaves out boxes 4, 12, 13 and 14. For example, box 1 at
                            // 500.00, box 4 at 50.00 and box 7 at 1000.00 give 1500.00.
                            decPartM14TOTAL = decPartM1 + decPartM2 + decPartM3 + decPartM5 + decPartM6 + decPartM7 + decPartM8 + decPartM9 + decPartM10 + decPartM11;
                            // RMG fields: boxes 1 to 8, a blank, boxes 9 to 11, a blank, then
                            // boxes 12 and 13. Box 14 appears only on the RMS line.
                            strBuilder.Append("RMG" + "\t");
                            strBuilder.Append(decPartM1.ToString() + "\t");
                            strBuilder.Append(decPartM2.ToString() + "\t");
                            strBuilder.Append(decPartM3.ToString() + "\t");
                            strBuilder.Append(decPartM4.ToString() + "\t");
                            strBuilder.Append(decPartM5.ToString() + "\t");
                            strBuilder.Append(decPartM6.ToString() + "\t");
                            strBuilder.Append(decPartM7.ToString() + "\t");
                            strBuilder.Append(decPartM8.ToString() + "\t");
                            strBuilder.Append("" + "\t");
                            strBuilder.Append(decPartM9.ToString() + "\t");
                            strBuilder.Append(decPartM10.ToString() + "\t");
                            strBuilder.Append(decPartM11.ToString() + "\t");
                            strBuilder.Append("" + "\t");
                            strBuilder.Append(decPartM12.ToString() + "\t");
                            strBuilder.Append(decPartM13.ToString() + "\t");
                            strBuilder.Append("\r");
                            strBuilder.Append("\n");
                            // An RMS line is written when the total or box 14 is positive. A NULL
                            // state becomes an empty field, so the amount fields stay in place.
                            if (decPartM14TOTAL > 0 || decPartM14 > 0)
                            {
                                strBuilder.Append("RMS" + "\t");
                                if (VendorRow["STATE"] != DBNull.Value)
                                {
                                    strBuilder.Append(Convert.ToString(VendorRow["STATE"]).Trim() + "\t");
                                }
                                else
                                {
                                    strBuilder.Append("" + "\t");
                                }
                                strBuilder.Append("" + "\t");
                                // The sum of rounded parts already has at most two places, so this
                                // rounding does not change the value.
                                strBuilder.Append(Convert.ToString(Math.Round(decPartM14TOTAL, 2)) + "\t");
                                strBuilder.Append(decPartM14.ToString());
                                strBuilder.Append("\r");
                                strBuilder.Append("\n");
                            }
                        }
                        if (Convert.ToString(cmbTaxType.SelectedValue) == "5")
                        {
                            // Only the first UPR10103 row is used. The recipient query joined
                            // UPR10103 for the same year, so each listed employee had such a row
                            // when that query ran.
                            DataRow recordRow = recordDataSet.Tables[0].Rows[0];

                            // Form R Summary Record
                            strBuilder.Append("RRG" + "\t");
                            if (recordRow["GROSDIST"] != DBNull.Value)
                            {
                                strBuilder.Append(Convert.ToString(Math.Round(Convert.ToDecimal(recordRow["GROSDIST"]), 2)) + "\t");
                            }
                            if (recordRow["TAMD1099"] != DBNull.Value)
                            {
                                strBuilder.Append(Convert.ToString(Math.Round(Convert.ToDecimal(recordRow["TAMD1099"]), 2)) + "\t");
                            }
                            strBuilder.Append("" + "\t");
                            strBuilder.Append("" + "\t");
                            if (recordRow["CAPTLGAIN"] != DBNull.Value)
                            {
                                strBuilder.Append(Convert.ToString(Math.Round(Convert.ToDecimal(recordRow["CAPTLGAIN"]), 2)) + "\t");
                            }
                            if (recordRow["FEDITXWH"] != DBNull.Value)
                            {
                                strBuilder.Append(Convert.ToString(Math.Round(Convert.ToDecimal(recordRow["FEDITXWH"]), 2)) + "\t");
                            }

                            if (recordRow["EMPLECTR"] != DBNull.Value)
                            {
                                strBuilder.Append(Convert.ToString(Math.Round(Convert.ToDecimal(recordRow["EMPLECTR"]), 2)) + "\t");
                            }
                            if (recordRow["NTREALAP"] != DBNull.Value)
                            {
                                strBuilder.Append(Convert.ToString(Math.Round(Convert.ToDecimal(recordRow["NTREALAP"]), 2)) + "\t");
                            }
                            if (recordRow["DSTCODE1"] != DBNull.Value)
                            {
                                strBuilder.Append(Convert.ToString(Math.Round(Convert.ToDecimal(recordRow["DSTCODE1"]), 2)) + "\t");
                            }
                            // IRASEPCB becomes a mark: 0 writes an empty field, and any other
                            // value writes X.
                            if (recordRow["IRASEPCB"] != DBNull.Value)
                            {
                                if (Convert.ToInt32(recordRow["IRASEPCB"]) == 0)
                                {
                                    strBuilder.Append("" + "\t");
                                }
                                else
                                {
                                    strBuilder.Append("X" + "\t");
                                }
                            }

                            if (recordRow["OTAM1099"] != DBNull.Value)
                            {
                                strBuilder.Append(Convert.ToString(Math.Round(Convert.ToDecimal(recordRow["OTAM1099"]), 2)) + "\t");
                            }
                            if (recordRow["OTPC1099"] != DBNull.Value)
                            {
                                strBuilder.Append(Convert.ToString(Math.Round(Convert.ToDecimal(recordRow["OTPC1099"]), 2)) + "\t");
                            }
                            if (recordRow["TTLTDSTPC"] != DBNull.Value)
                            {
                                strBuilder.Append(Convert.ToString(Math.Round(Convert.ToDecimal(recordRow["TTLTDSTPC"]), 2)) + "\t");
                            }
                            strBuilder.Append("" + "\t");
                            // Writes \r\n in one append, the same bytes as the separate \r and \n
                            // appends elsewhere.
                            strBuilder.Append("\r\n");

                            //For Vendor (State) level record in Form R
                            decimal decPart5RS = 0;
                            decimal decPart6RS = 0;
                            if (recordRow["TAMD1099"] != DBNull.Value)
                            {
                                decPart5RS = Math.Round(Convert.ToDecimal(recordRow["TAMD1099"]), 2);
                            }
                            if (recordRow["FEDITXWH"] != DBNull.Value)
                            {
                                decPart6RS = Math.Round(Convert.ToDecimal(recordRow["FEDITXWH"]), 2);
                            }
                            // An RRS line needs a positive taxable amount or withholding, and a
                            // non-NULL state. For example, TAMD1099 1200.456 rounds to 1200.46,
                            // and with FEDITXWH 0 the line carries 1200.46 and 0.
                            if (decPart5RS > 0 || decPart6RS > 0)
                            {
                                if (VendorRow["STATE"] != DBNull.Value)
                                {
                                    strBuilder.Append("RRS" + "\t");
                                    strBuilder.Append(Convert.ToString(VendorRow["STATE"]).Trim() + "\t");
                                    strBuilder.Append("" + "\t");
                                    strBuilder.Append(decPart5RS.ToString() + "\t");
                                    strBuilder.Append(decPart6RS.ToString());
                                    strBuilder.Append("\r");
                                    strBuilder.Append("\n");
                                }
                            }
                        }
                        //Write each Summary Record
                        outputFile.Write(strBuilder.ToString());
                        strBuilder = new StringBuilder();
                    }
                    // Closing flushes and releases the data file before the executable is started
                    // on it.
                    outputFile.Close();
                    // An empty return means the config file could not be written, and its message
                    // was already shown, so nothing is started.
                    strConfigFile = WriteConfigFile("process", strFileName, strPayerTIN);
                    if (strConfigFile == string.Empty)
                    { return; }
                    // Build an argument string for the process.
                    // The first parameter is the path and name of the config file.
                    strConfigFile = "\"" + strConfigFile + "\"";
                    // The same b_BinaryStreamInstalled rule picks the Vendor key inside
                    // WriteConfigFile, so the /v argument and the config file agree.
                    if (b_BinaryStreamInstalled)
                    {
                        strFormCode = "BIS049";
                    }
                    else
                    {
                        strFormCode = "GPD001";
                    }
                    // Example argument string: /v GPD001 /cfg "C:\Temp\Sub\GPConfig.ini".
                    // Process.Start returns without waiting for the executable.
                    Process.Start(strAppPath + "BratalinForms.exe", "/v " + strFormCode + " /cfg " + strConfigFile);
                }
            }
            catch (Exception ex)
            {
                // outputFile is null when the failure came before the file was opened. It may also
                // be closed already, and closing a StreamWriter a second time does not throw.
                if (outputFile != null)
                { outputFile.Close(); }
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Starts the forms executable in history mode. It gets the payer TIN the same way as
        /// btnProcess_Click, writes a config with no data file or form, and needs no tax type or
        /// year.
        /// </summary>
        private void btnHistory_Click(object sender, EventArgs e)
        {
            int intExit = 0;
            String strFormCode = "";
            String strConfigFile = string.Empty;
            String strPayerTIN = string.Empty;
            ArrayList arrSelectedFacility = new System.Collections.ArrayList();
            try
            {

                // Follows the same dialog rules as btnProcess_Click, but the facility selection is
                // not read here.
                if (b_BinaryStreamInstalled)
                {
                    BinaryStreamDlg oBinaryStreamDlg = new BinaryStreamDlg();
            
                    DialogResult result;
                    result = oBinaryStreamDlg.ShowDialog(this);
                    if (result == DialogResult.OK)
                    {
                        strPayerTIN = oBinaryStreamDlg.SelectedEin;
                        if (strPayerTIN == "")
                        {
                            MessageBox.Show("No EIN selected");
                            intExit = 1;
                        }
                    }
                    else
                    {
                        intExit = 1;
                    }
                    oBinaryStreamDlg.Dispose();

                    if (intExit == 1)
                    {
                        return;
                    }
                }
                else
                {
                    // As in btnProcess_Click, spaces are removed only to test whether the TIN is
                    // empty.
                    strPayerTIN = GetPayerTIN(Dynamics.Globals.State.Value.ToString());
                    StringBuilder numberBuilder = new StringBuilder(strPayerTIN);
                    numberBuilder.Replace(" ", "");
                    if (numberBuilder.Length == 0)
                    {
                        MessageBox.Show("Incorrect or missing Payer TIN in SY_Company_MSTR (SY01500)");
                        return;
                    }
                }
                // An empty file name is passed because the history config has no DataFile key.
                strConfigFile = WriteConfigFile("history", "", strPayerTIN);
                if (strConfigFile == string.Empty)
                { return; }

                // Build an argument string for the process.
                // The first parameter is the path and name of the config file.
                strConfigFile = "\"" + strConfigFile + "\"";
                if (b_BinaryStreamInstalled)
                {
                    strFormCode = "BIS049";
                }
                else
                {
                    strFormCode = "GPD001";
                }
                Process.Start(strAppPath + "BratalinForms.exe", "/v " + strFormCode + " /cfg " + strConfigFile);

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Closes the form without writing any file.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Returns false, after one message that lists every missing field, when either combo is on
        /// index 0. With neither chosen, the message shows "1099 Tax Type" and then "Year", each on
        /// its own line.
        /// </summary>
        private bool Validation()
        {
            int intValid = 1;
            string strMessage = string.Empty;

            try
            {
                if (cmbTaxType.SelectedIndex == 0)
                {
                    intValid = 0;
                    strMessage = strMessage + "1099 Tax Type \n";
                }

                if (cmbYear.SelectedIndex == 0)
                {
                    intValid = 0;
                    strMessage = strMessage + "Year \n";
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            if (intValid == 0)
            {
                MessageBox.Show(strMessage, "Please provide details for the following fields:");
                return false;
            }
            else
            {
                return true;
            }
        }
        /// <summary>
        /// Writes GPConfig.ini for the forms program and returns its path, or an empty string when
        /// writing fails, so that the caller starts nothing.
        /// </summary>
        private String WriteConfigFile(String strProcessOrHistory,String strFileName,String strPayerTIN) 
        {
            INIFile oConfigFile = null;
            string strConfigFile = string.Empty;
            string sDirPath = string.Empty;
            string strFormDesc = string.Empty;
            string strFormCode = string.Empty;

            // Uses the same form-code rule as the callers' command line, so the Vendor key and the
            // /v argument match.
            if (b_BinaryStreamInstalled)
            {
                strFormCode = "BIS049";
            }
            else
            {
                strFormCode = "GPD001";
            }


            try
            {
                // Must produce the same folder as btnProcess_Click, because DataFile below is this
                // folder plus the name of the file written there.
                sDirPath = Path.GetTempPath();
                if (sDirPath == string.Empty)
                {
                    sDirPath = strAppPath;
                }
                else
                {
                    sDirPath = sDirPath + "BratalinTemp\\";
                }
                // CreateDirectory does nothing when the folder already exists.
                Directory.CreateDirectory(sDirPath);
                strConfigFile = sDirPath + "GPConfig.ini";
                // Deleting first starts every run from a new file, so keys from an earlier run in
                // the other mode, such as Form or DataFile, are not carried over.
                if (File.Exists(strConfigFile))
                {
                    File.Delete(strConfigFile);
                }
                oConfigFile = new INIFile(strConfigFile);

                // The mode string is compared in lower case, so "Process" and "process" both
                // choose normal mode; any other string gives history mode.
                if (strProcessOrHistory.ToLower() == "process")
                {

                    // Maps the same Value strings that FillTaxType defines. A value outside "2" to
                    // "5" leaves the Form key empty.
                    switch (Convert.ToString(cmbTaxType.SelectedValue))
                    {
                        case "2":
                            strFormDesc = "1099-DIV";
                            break;
                        case "3":
                            strFormDesc = "1099-INT";
                            break;
                        case "4":
                            strFormDesc = "1099-MISC";
                            break;
                        case "5":
                            strFormDesc = "1099-R";
                            break;
                        default:
                            break;
                    }

                    // Normal mode writes Mode, Vendor, Form, DataFile and Company. History mode
                    // below writes only Mode, Vendor and Company.
                    oConfigFile.Write("CONFIG", "Mode", "Normal");
                    oConfigFile.Write("CONFIG", "Vendor", strFormCode);
                    oConfigFile.Write("CONFIG", "Form", strFormDesc);
                    // Full path of the .auf file, for example the temp subfolder plus
                    // MISC_2018.auf.
                    oConfigFile.Write("CONFIG", "DataFile", sDirPath + strFileName);
                    oConfigFile.Write("CONFIG", "Company", strPayerTIN);
                }
                else
                {
                    oConfigFile.Write("CONFIG", "Mode", "History");
                    oConfigFile.Write("CONFIG", "Vendor", strFormCode);
                    oConfigFile.Write("CONFIG", "Company", strPayerTIN);
                }

            }
            catch (Exception ex)
            {
                // Clearing the path here is what tells both callers to return without starting the
                // executable.
                MessageBox.Show(ex.Message);
                strConfigFile = string.Empty;
            }
            return strConfigFile;
        }
        private void label3_Click(object sender, EventArgs e)
        {

        }
    }
}
