// A plain stand-in of the Dynamics GP runtime and host program: it is not GP. It holds only the
// Dexterity types that the add-in calls, and Dynamics.exe, which loads the add-ins in AddIns/,
// calls their Initialize() and lists the menu items they register under its Additional menu.
// The login that GP would hold comes from the environment (see README.md).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace Microsoft.Dexterity.Bridge
{
    public interface IDexterityAddIn
    {
        void Initialize();
    }
}

namespace Microsoft.Dexterity.Shell
{
    public class DexUIForm : Form
    {
    }
}

namespace Microsoft.Dexterity.Applications.DynamicsDictionary
{
    public class GlobalValue<T>
    {
        public T Value;
    }

    public class SyBackupRestoreForm
    {
        public class GetServerNameWithInstanceFunction
        {
            public string Invoke()
            {
                return Dynamics.Setting("GP_SERVER", "127.0.0.1");
            }
        }

        public class FormFunctions
        {
            public GetServerNameWithInstanceFunction GetServerNameWithInstance = new GetServerNameWithInstanceFunction();
        }

        public FormFunctions Functions = new FormFunctions();
    }

    public class PmVendorMaintenanceForm
    {
        // The items that add-ins add to the window's Additional menu, in the order they were added.
        public static List<KeyValuePair<string, EventHandler>> MenuItems = new List<KeyValuePair<string, EventHandler>>();

        public void AddMenuHandler(EventHandler handler, string strMenuItem)
        {
            MenuItems.Add(new KeyValuePair<string, EventHandler>(strMenuItem, handler));
        }
    }
}

namespace Microsoft.Dexterity.Applications
{
    using Microsoft.Dexterity.Applications.DynamicsDictionary;

    public static class Dynamics
    {
        public static string Setting(string strName, string strDefault)
        {
            return Environment.GetEnvironmentVariable(strName) ?? strDefault;
        }

        public static class Forms
        {
            public static SyBackupRestoreForm SyBackupRestore = new SyBackupRestoreForm();
            public static PmVendorMaintenanceForm PmVendorMaintenance = new PmVendorMaintenanceForm();
        }

        // What GP's login holds, read when first used.
        public static class Globals
        {
            public static GlobalValue<string> IntercompanyId = new GlobalValue<string> { Value = Setting("GP_COMPANY_DB", "TWO") };
            public static GlobalValue<string> UserId = new GlobalValue<string> { Value = Setting("GP_USER", "sa") };
            public static GlobalValue<string> SqlPassword = new GlobalValue<string> { Value = Setting("GP_PASSWORD", "Access1") };
            public static GlobalValue<short> CompanyId = new GlobalValue<short> { Value = short.Parse(Setting("GP_COMPANY_ID", "1")) };
            public static GlobalValue<string> CompanyName = new GlobalValue<string> { Value = Setting("GP_COMPANY_NAME", "Fabrikam, Inc.") };
            public static GlobalValue<string> State = new GlobalValue<string> { Value = "" };
        }
    }
}

namespace Microsoft.Dexterity.Host
{
    using Microsoft.Dexterity.Bridge;
    using Microsoft.Dexterity.Applications.DynamicsDictionary;

    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            LoadAddIns(Path.Combine(Directory.GetCurrentDirectory(), "AddIns"));
            Application.Run(MainWindow());
        }

        // Creates each IDexterityAddIn in the assemblies of the folder and calls its Initialize().
        public static void LoadAddIns(string strFolder)
        {
            foreach (string strFile in Directory.GetFiles(strFolder, "*.dll"))
            {
                foreach (Type oType in Assembly.LoadFrom(strFile).GetTypes())
                {
                    if (typeof(IDexterityAddIn).IsAssignableFrom(oType) && !oType.IsAbstract)
                    {
                        ((IDexterityAddIn)Activator.CreateInstance(oType)).Initialize();
                    }
                }
            }
        }

        public static Form MainWindow()
        {
            Form oMain = new Form { Text = "Microsoft Dynamics GP", Width = 480, Height = 240 };
            MenuStrip oMenu = new MenuStrip();
            ToolStripMenuItem oAdditional = new ToolStripMenuItem("Additional");
            foreach (KeyValuePair<string, EventHandler> oItem in PmVendorMaintenanceForm.MenuItems)
            {
                oAdditional.DropDownItems.Add(oItem.Key, null, oItem.Value);
            }
            oMenu.Items.Add(oAdditional);
            oMain.MainMenuStrip = oMenu;
            oMain.Controls.Add(oMenu);
            return oMain;
        }
    }
}
