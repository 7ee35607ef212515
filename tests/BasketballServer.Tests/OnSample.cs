/*
 * Base fixture for the server tests. Its constructor resets the static Globals to test values,
 * copies the sample leagues folder into a temp location, opens an XPr session as client "test" and
 * sets the league and both teams; Dispose closes every client still registered. The helpers read
 * back what the server did: they look up scenes through Xpr.Engine and inspect tag text,
 * visibility, material file names and animation positions. Kv and Team build arguments in the
 * shapes the client commands take.
 */
using System;
using System.Collections;
using System.IO;
using BasketballServer;
using MineRia;
using SolvaNex;
using Xunit;

// the server's state is static (Globals): one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BasketballServer.Tests
{
    // A session opened as a client opens it: XPr on the XPression stand-in's sample project and a copy of
    // the sample leagues folder, league NBL, visitor VIS, home HOM. Closed after each test.
    public class OnSample : IDisposable
    {
        /// <summary>
        /// The interface version the server accepts; ConnectionTests subtracts one from it to
        /// provoke a mismatch.
        /// </summary>
        public const int INTF_VERSION = 208;

        protected XPr Xpr;

        public OnSample()
        {
            // Reset runs before Open, so the project path and leagues folder are already set when
            // the server loads them.
            Reset();
            Xpr = new XPr();
            string strErr = string.Empty;
            Assert.True(Xpr.Open(INTF_VERSION, "test", ref strErr), strErr);
            Xpr.league = "NBL";
            Xpr.vteam = "VIS";
            Xpr.vteamFull = "Visitors";
            Xpr.hteam = "HOM";
            Xpr.hteamFull = "Home Team";
        }

        public virtual void Dispose()
        {
            // ToArray copies the IDs first, because Close removes the ID from LstClientIDs and
            // would otherwise change the list during the loop.
            foreach (string strClientID in Globals.LstClientIDs.ToArray())
                Xpr.Close(strClientID);
        }

        public static string Sample
        {
            get
            {
                // Walks up from the test binary's folder until it finds one that contains "stubs";
                // if there is none, dir becomes null and the loop throws.
                DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
                while (!Directory.Exists(Path.Combine(dir.FullName, "stubs")))
                    dir = dir.Parent;
                return Path.Combine(dir.FullName, "stubs", "XPression", "sample");
            }
        }

        // Globals as the program sets them, pointed at the sample
        public static void Reset()
        {
            Globals.ProjectFile = Path.Combine(Sample, "Basketball.xpf");
            // The trailing "/" matters because tests append subpaths such as "NBL/Logos/..."
            // directly to LeaguesFolder.
            Globals.LeaguesFolder = Path.Combine(Path.GetTempPath(), "bbs-tests", "Leagues") + "/";
            // Deleting the previous copy gives each test unchanged sample files, since some tests
            // overwrite images in it.
            if (Directory.Exists(Globals.LeaguesFolder))
                Directory.Delete(Globals.LeaguesFolder, true);
            copy(Path.Combine(Sample, "Leagues"), Globals.LeaguesFolder);
            Globals.LoadProject = true;
            Globals.ShowUIOnConnect = false;
            Globals.AllowMultiClients = false;
            Globals.EnableLockout = false;
            Globals.EnableTrialShutdown = false;
            Globals.AnimateOn = true;
            Globals.AnimateOff = false;
            Globals.ShowClockBug = true;
            Globals.ShowClockBigScore = true;
            Globals.FramebufferScorebar = 0;
            Globals.FramebufferOthers = 0;
            Globals.LayerScorebar = 0;
            Globals.LayerOthers = 1;
            // SettingsTests and StartTests build their settings path from SettingsFile and delete
            // that file, so it must hold this test name.
            Globals.SettingsFile = "tests-settings.ini";
            Globals.MainScenesFile = "tests-mainscenes.txt";
            Globals.LstClientIDs.Clear();
        }

        /// <summary>
        /// Recursive copy; File.Copy without overwrite would throw on an existing file, and the
        /// delete in Reset prevents that.
        /// </summary>
        private static void copy(string strFrom, string strTo)
        {
            Directory.CreateDirectory(strTo);
            foreach (string strFile in Directory.GetFiles(strFrom))
                File.Copy(strFile, Path.Combine(strTo, Path.GetFileName(strFile)));
            foreach (string strDir in Directory.GetDirectories(strFrom))
                copy(strDir, Path.Combine(strTo, Path.GetFileName(strDir)));
        }

        // the scene as the server loaded it (null if it never did)
        protected RallaTixScene Scene(string strScene)
        {
            // Xpr.Engine is null after the last Close, so this works only while a session is open.
            return Xpr.Engine.GetScene(strScene, "test", true);
        }

        protected bool OnAir(string strScene)
        {
            RallaTixScene scene = Scene(strScene);
            // The null check lets OnAir be asked about a scene that never loaded, which gives
            // false; Tag, Shown and Logo dereference the scene and need it loaded.
            return scene != null && scene.IsOnline;
        }

        protected string Tag(string strScene, string strTag)
        {
            return Scene(strScene).GetTagText(strTag);
        }

        protected bool Shown(string strScene, string strTag)
        {
            return Scene(strScene).TagObject(strTag).Visible;
        }

        // the file that a logo or headshot tag shows
        protected string Logo(string strScene, string strTag)
        {
            XPression.xpMaterial mat;
            XPression.xpBaseShader shader;
            // Reads the file name from the Texture2D shader of material 0; backslashes become
            // slashes so the tests can match with EndsWith on forward slashes.
            Scene(strScene).TagObject(strTag).GetMaterial(0, out mat);
            mat.GetShaderByName("Texture2D", out shader);
            return shader.FileName.Replace('\\', '/');
        }

        protected int AnimPosition(string strScene, string strAnim)
        {
            return Scene(strScene).GetRallaTixAnimController(strAnim).Position;
        }

        // the client's lists of (key, value) pairs
        protected static ArrayList Kv(params string[] arr)
        {
            // Example: Kv("Name", "JOE", "Num", "23") gives [["Name", "JOE"], ["Num", "23"]]; an
            // odd number of arguments throws on the last key.
            ArrayList als = new ArrayList();
            for (int i = 0; i < arr.Length; i += 2)
                als.Add(new ArrayList { arr[i], arr[i + 1] });
            return als;
        }

        protected static string Team(string strCode)
        {
            // Example: Team("VIS") serialises the code "VIS" with the name "VIS Name", city "VIS
            // City", nick "VIS Nick" and long name "VIS Long"; "VIS Long" is the value the team
            // tags are expected to show.
            return new TeamTransInfo(strCode + " Name", strCode, strCode + " City", strCode + " Nick", strCode + " Long").ToXMLString();
        }
    }
}
