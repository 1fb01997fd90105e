// A plain stand-in of the outside forms program: it shows no forms. It takes /v CODE /cfg "PATH",
// reads the config's [CONFIG] keys and, in Normal mode, the data file named there, and appends a
// line saying what it got to BratalinForms.log beside this program.
using System;
using System.IO;

namespace LorroFen
{
    public static class BratalinForms
    {
        public static void Main(string[] args)
        {
            string strFormCode = "";
            string strConfigFile = "";
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "/v")
                {
                    strFormCode = args[i + 1];
                }
                if (args[i] == "/cfg")
                {
                    strConfigFile = args[i + 1];
                }
            }
            INIFile oConfig = new INIFile(strConfigFile);
            string strMode = oConfig.Read("CONFIG", "Mode");
            string strDataFile = oConfig.Read("CONFIG", "DataFile");
            int intRecipients = 0;
            if (strMode == "Normal")
            {
                foreach (string strLine in File.ReadAllLines(strDataFile))
                {
                    if (strLine.StartsWith("RCP\t"))
                    {
                        intRecipients++;
                    }
                }
            }
            // GP starts this program by a path with backslashes, which Mono reads as part of the name.
            string strFolder = Path.GetDirectoryName(typeof(BratalinForms).Assembly.Location.Replace('\\', '/'));
            File.AppendAllText(Path.Combine(strFolder, "BratalinForms.log"),
                "FormCode=" + strFormCode + " Mode=" + strMode + " Form=" + oConfig.Read("CONFIG", "Form") +
                " Company=" + oConfig.Read("CONFIG", "Company") + " DataFile=" + strDataFile +
                " RCP=" + intRecipients + Environment.NewLine);
        }
    }
}
