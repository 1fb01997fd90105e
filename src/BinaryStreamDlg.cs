using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace LorroFen
{
    /// <summary>
    /// Asks for the EIN and its facilities when the facility dictionary is installed. The EINs and
    /// facilities come from the facility master (B3900100) over the owner window's connection.
    /// </summary>
    public partial class BinaryStreamDlg : Microsoft.Dexterity.Shell.DexUIForm
    {
        DataTable tblFacility = new DataTable();

        // The chosen EIN, or "" when none is chosen.
        public string SelectedEin = string.Empty;
        // The IDs of the ticked facilities.
        public ArrayList SelectedFacility = new ArrayList();

        public BinaryStreamDlg()
        {
            InitializeComponent();
        }

        private void BinaryStreamDlg_Load(object sender, EventArgs e)
        {
            try
            {
                String strCMD = "select BSSI_Facility_ID, TAXREGTN from B3900100 order by TAXREGTN, BSSI_Facility_ID";
                SqlDataAdapter myDataAdapter = new SqlDataAdapter(strCMD, ((GPParameterSelection)Owner).strConn);
                myDataAdapter.Fill(tblFacility);
                foreach (DataRow myRow in tblFacility.Rows)
                {
                    String strEin = Convert.ToString(myRow["TAXREGTN"]).Trim();
                    if (strEin != "" && !cmbEin.Items.Contains(strEin))
                    {
                        cmbEin.Items.Add(strEin);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Lists the facilities of the chosen EIN.
        /// </summary>
        private void cmbEin_SelectedIndexChanged(object sender, EventArgs e)
        {
            chkFacility.Items.Clear();
            foreach (DataRow myRow in tblFacility.Rows)
            {
                if (Convert.ToString(myRow["TAXREGTN"]).Trim() == Convert.ToString(cmbEin.SelectedItem))
                {
                    chkFacility.Items.Add(Convert.ToString(myRow["BSSI_Facility_ID"]).Trim());
                }
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            SelectedEin = Convert.ToString(cmbEin.SelectedItem);
            foreach (object oFacility in chkFacility.CheckedItems)
            {
                SelectedFacility.Add(oFacility);
            }
            this.DialogResult = DialogResult.OK;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }
    }
}
