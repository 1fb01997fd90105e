using System;
using System.Collections.Generic;
using System.IO;

namespace LorroFen
{
    /// <summary>
    /// Reads and writes a settings file in the [Section] and Key=Value format. Section and key
    /// names are compared without regard to case.
    /// </summary>
    public class INIFile
    {
        string strPath;

        public INIFile(string strINIPath)
        {
            strPath = strINIPath;
        }

        /// <summary>
        /// Returns the value, or "" when the file, the section or the key is missing.
        /// </summary>
        public string Read(string strSection, string strKey)
        {
            List<string> lstLines = ReadLines();
            int intEnd;
            int intLine = FindKey(lstLines, strSection, strKey, out intEnd);
            if (intLine < 0)
            {
                return "";
            }
            return lstLines[intLine].Substring(lstLines[intLine].IndexOf('=') + 1).Trim();
        }

        /// <summary>
        /// Replaces the key's value, or adds the key (and its section) when missing. Every other
        /// line stays as it was.
        /// </summary>
        public void Write(string strSection, string strKey, string strValue)
        {
            List<string> lstLines = ReadLines();
            int intEnd;
            int intLine = FindKey(lstLines, strSection, strKey, out intEnd);
            if (intLine >= 0)
            {
                lstLines[intLine] = strKey + "=" + strValue;
            }
            else if (intEnd >= 0)
            {
                lstLines.Insert(intEnd, strKey + "=" + strValue);
            }
            else
            {
                lstLines.Add("[" + strSection + "]");
                lstLines.Add(strKey + "=" + strValue);
            }
            File.WriteAllLines(strPath, lstLines.ToArray());
        }

        private List<string> ReadLines()
        {
            if (!File.Exists(strPath))
            {
                return new List<string>();
            }
            return new List<string>(File.ReadAllLines(strPath));
        }

        /// <summary>
        /// Returns the line of the key in the section, or -1. intEnd is the line after the
        /// section's last setting, where a new key goes, or -1 when there is no such section.
        /// </summary>
        private int FindKey(List<string> lstLines, string strSection, string strKey, out int intEnd)
        {
            bool b_InSection = false;
            intEnd = -1;
            for (int i = 0; i < lstLines.Count; i++)
            {
                string strLine = lstLines[i].Trim();
                if (strLine.StartsWith("[") && strLine.EndsWith("]"))
                {
                    b_InSection = String.Equals(strLine.Substring(1, strLine.Length - 2).Trim(), strSection, StringComparison.OrdinalIgnoreCase);
                    if (b_InSection)
                    {
                        intEnd = i + 1;
                    }
                }
                else if (b_InSection && strLine != "")
                {
                    intEnd = i + 1;
                    int intEquals = strLine.IndexOf('=');
                    if (intEquals > 0 && String.Equals(strLine.Substring(0, intEquals).Trim(), strKey, StringComparison.OrdinalIgnoreCase))
                    {
                        return i;
                    }
                }
            }
            return -1;
        }
    }
}
