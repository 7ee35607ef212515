/*
 * Reads and writes INI values by reloading the whole file on every call and rewriting it whole on
 * every write. findKey is the shared scan behind both: it returns the key's line and the insertion
 * point inside the section. The ReadValueSaveIfMissing overloads return the stored value, or write
 * the default back and return it, so a missing file fills itself with defaults on first use.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace MineRia
{
    // Windows-style INI file ([Section], Key=Value), read and written in managed code.
    public class IniFile
    {
        /// <summary>
        /// Path of the file; its folder is created on the first write.
        /// </summary>
        private string m_strFile;

        public IniFile(string strFile)
        {
            m_strFile = strFile;
        }

        // ---------------------------------------------------------------------
        public int ReadValueSaveIfMissing(string strSection, string strKey, int nDefault)
        {
            int nValue;
            // A key that exists but fails to parse, as "Port=abc", counts as missing: the default
            // overwrites it.
            if (int.TryParse(readValue(strSection, strKey), out nValue))
                return nValue;
            WriteValue(strSection, strKey, nDefault);
            return nDefault;
        }
        // ---------------------------------------------------------------------
        public string ReadValueSaveIfMissing(string strSection, string strKey, string strDefault)
        {
            string strValue = readValue(strSection, strKey);
            // Unlike the int and bool overloads, a present key with an empty value is returned as
            // an empty string; only an absent key writes the default.
            if (strValue != null)
                return strValue;
            WriteValue(strSection, strKey, strDefault);
            return strDefault;
        }
        // ---------------------------------------------------------------------
        public bool ReadValueSaveIfMissing(string strSection, string strKey, bool bDefault)
        {
            bool bValue;
            // bool.TryParse accepts only "true" and "false" in any case, so a value such as "1" or
            // "yes" is overwritten with the default.
            if (bool.TryParse(readValue(strSection, strKey), out bValue))
                return bValue;
            WriteValue(strSection, strKey, bDefault);
            return bDefault;
        }
        // ---------------------------------------------------------------------
        public void WriteValue(string strSection, string strKey, int nValue)
        {
            WriteValue(strSection, strKey, nValue.ToString());
        }
        // ---------------------------------------------------------------------
        public void WriteValue(string strSection, string strKey, bool bValue)
        {
            // bool.ToString writes "True" or "False", which bool.TryParse reads back.
            WriteValue(strSection, strKey, bValue.ToString());
        }
        // ---------------------------------------------------------------------
        public void WriteValue(string strSection, string strKey, string strValue)
        {
            List<string> lines = readLines();
            int nEnd;
            int nLine = findKey(lines, strSection, strKey, out nEnd);
            string strLine = strKey + "=" + strValue;
            // A found key is replaced in place. Otherwise the key goes at nEnd, just after the
            // section's last key or its header. If the section is absent, a new header and the key
            // are appended. Example: lines "[Net]", "Port=1" and a new key Timeout give nEnd 2, so
            // it is inserted at index 2.
            if (nLine >= 0)
                lines[nLine] = strLine;
            else if (nEnd >= 0)
                lines.Insert(nEnd, strLine);
            else
            {
                lines.Add("[" + strSection + "]");
                lines.Add(strLine);
            }

            // The folder is created only when a separator lies past index 0, so a bare file name
            // writes to the current directory.
            int nSlash = m_strFile.LastIndexOfAny(new char[] { '\\', '/' });
            if (nSlash > 0)
                Directory.CreateDirectory(m_strFile.Substring(0, nSlash));
            File.WriteAllLines(m_strFile, lines.ToArray());
        }

        // ---------------------------------------------------------------------
        // the value, or null when the key is missing
        private string readValue(string strSection, string strKey)
        {
            List<string> lines = readLines();
            int nEnd;
            int nLine = findKey(lines, strSection, strKey, out nEnd);
            if (nLine < 0)
                return null;
            // The value is everything after the first '=', trimmed: "Name = a=b" gives "a=b".
            return lines[nLine].Substring(lines[nLine].IndexOf('=') + 1).Trim();
        }
        // ---------------------------------------------------------------------
        private List<string> readLines()
        {
            // A missing file reads as no lines, so every read misses.
            if (!File.Exists(m_strFile))
                return new List<string>();
            return new List<string>(File.ReadAllLines(m_strFile));
        }
        // ---------------------------------------------------------------------
        // index of the key's line, or -1; nEnd: where the section ends (-1 if there is no section)
        private static int findKey(List<string> lines, string strSection, string strKey, out int nEnd)
        {
            nEnd = -1;
            bool bInSection = false;
            for (int i = 0; i < lines.Count; i++)
            {
                string strLine = lines[i].Trim();
                if (strLine.StartsWith("["))
                {
                    // Brackets are stripped and the name is compared ignoring case. A header with
                    // another name ends the section. If the section appears twice, nEnd moves to
                    // the later block, but the first match in either block is returned.
                    bInSection = string.Compare(strLine.Trim('[', ']').Trim(), strSection, true) == 0;
                    if (bInSection)
                        nEnd = i + 1;
                    continue;
                }
                if (!bInSection || strLine.Length == 0 || strLine.StartsWith(";"))
                    continue;
                // Set only after key lines, so a new key lands after the last key and before any
                // trailing blank or ';' comment lines.
                nEnd = i + 1;
                int nEq = strLine.IndexOf('=');
                // nEq > 0 means a line starting with '=' is never taken for a key.
                if (nEq > 0 && string.Compare(strLine.Substring(0, nEq).Trim(), strKey, true) == 0)
                    return i;
            }
            return -1;
        }
    }
}
