/*
 * Static helpers that build the shared data folder path, pull a tag out of a caret-delimited
 * material name, and fill a caller's list with scene entries from a file in that folder.
 * LoadMainScenes builds its file path with SystemDataFolder.
 */
using System;
using System.Collections.Generic;
using System.IO;


namespace MineRia
{
    public class Utils
    {

        // common
        // ---------------------------------------------------------------------
        public static string SystemDataFolder()
        {
            return Utilities.BaseCommonAppPath() + @"\";
        }
        // ---------------------------------------------------------------------
        public static string GetActiveMatFileTag(string strMatName)
        {
            if (strMatName.StartsWith("^"))                            // start of material file tag
            {
                // The search starts at index 1 to skip the opening caret; for "^ab^X" end is 3,
                // and Substring(1, 2) gives "ab".
                int end = strMatName.IndexOf('^', 1);
                // When end is 1, as in "^^X", neither branch matches, so the result is empty.
                if (end > 1)                                            // ^tag^NAME
                {
                    return strMatName.Substring(1, end - 1);
                }
                if (end < 0)                                            // ^tag only
                {
                    return strMatName.Substring(1);
                }
            }
            return string.Empty;
        }
        // ---------------------------------------------------------------------
        public static void LoadMainScenes(List<string> lstMainScenes)
        {
            // The list is emptied before the file check, so a missing file leaves it empty.
            if (lstMainScenes.Count > 0)
            {
                lstMainScenes.Clear();
            }
            string sceneFile = Utils.SystemDataFolder() + Globals.MainScenesFile;
            if (!File.Exists(sceneFile))
            {
                return;
            }
            using (StreamReader rdr = new StreamReader(sceneFile))
            {
                while (rdr.EndOfStream == false)
                {
                    string strLine = rdr.ReadLine().Trim();
                    // Only lines starting with a semicolon and a space are skipped; ";x" is kept.
                    if (strLine.Length > 0 && !strLine.StartsWith(@"; "))
                    {
                        lstMainScenes.Add(strLine);
                    }
                }
            }
        }
    }
}
