using System;
using Microsoft.Dexterity.Bridge;
using Microsoft.Dexterity.Applications;

namespace LorroFen
{
    /// <summary>
    /// The add-in's start. GP creates this class and calls Initialize(), which puts "Bratalin 1099
    /// Forms" on the Additional menu of Vendor Maintenance.
    /// </summary>
    public class GPAddIn : IDexterityAddIn
    {
        static GPParameterSelection oGPParameterSelection;

        public void Initialize()
        {
            Dynamics.Forms.PmVendorMaintenance.AddMenuHandler(OpenGPParameterSelection, "Bratalin 1099 Forms");
        }

        private void OpenGPParameterSelection(object sender, EventArgs e)
        {
            // One window at a time; a closed window is made anew.
            if (oGPParameterSelection == null || oGPParameterSelection.IsDisposed)
            {
                oGPParameterSelection = new GPParameterSelection();
            }
            // The window closes itself while it is being made when no forms program is chosen.
            if (!oGPParameterSelection.IsDisposed)
            {
                oGPParameterSelection.Show();
                oGPParameterSelection.Activate();
            }
        }
    }
}
