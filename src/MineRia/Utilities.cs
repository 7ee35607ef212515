using System;

namespace MineRia
{
    public class Utilities
    {
        // ---------------------------------------------------------------------
        // the program's own folder under the common application data folder
        public static string BaseCommonAppPath()
        {
            // Built with a backslash, so the path format is Windows-only.
            return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\BasketballServer";
        }
        // ---------------------------------------------------------------------
        // ordinal text: 1ST, 2ND, 3RD, 4TH ... 11TH, 12TH, 13TH ... 21ST
        public static string ThIt(int n)
        {
            string suffix = "TH";
            // 11–13 after modulo 100 always take TH: 112 gives 112TH, while 122 gives 122ND. For
            // negative n the remainders are negative, so the suffix stays TH.
            if (n % 100 < 11 || n % 100 > 13)
            {
                switch (n % 10)
                {
                    case 1: suffix = "ST"; break;
                    case 2: suffix = "ND"; break;
                    case 3: suffix = "RD"; break;
                }
            }
            return n.ToString() + suffix;
        }
    }
}
