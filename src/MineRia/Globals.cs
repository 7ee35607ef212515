using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;



namespace MineRia
{
    /// <summary>
    /// Process-wide settings: the initializers are defaults, and ReadPreferences overwrites them
    /// from settings.ini.
    /// </summary>
    public class Globals
    {
        public static bool						EnableTrialShutdown		= false;			// enable trial shutdown
        /// <summary>
        /// 30 * 60 = 1800, which is 30 minutes only if counted in seconds.
        /// </summary>
        public static int                       TrialDuration           = 30 * 60;			// 30 Minutes trail
        public static bool						EnableLockout			= false;			// enable license lockout
        public static DateTime					LockoutDate				= new DateTime(2013, 03, 31);// lock out date, no service after this
        
        public static int                       Port                    = 65100;
        public static string                    LeaguesFolder           = String.Empty;
        public static string                    ProjectFile             = @"\Graphics\Basketball.xpf";
        public static string                    XpStudioFile            = @"C:\Program Files\XPressionStudio\XPression.exe";
        public static bool                      AllowMultiClients       = false;
        public static string                    SettingsFile            = "settings.ini";
        public static string                    MainScenesFile          = "mainscenes.txt";

        public static bool                      AnimateOn               = true;
        public static bool                      AnimateOff              = false;
        public static bool                      ShowLogos               = true;
        public static bool                      ShowClockBug            = true;
        public static bool                      ShowClockBigScore       = true;

		public static int						FramebufferOthers		= 0;
		public static int						FramebufferScorebar		= 0;
		/// <summary>
		/// By default both groups share framebuffer 0, with the scorebar on layer 0 and other
		/// graphics on layer 1.
		/// </summary>
		public static int						LayerScorebar			= 0;
		public static int						LayerOthers				= 1;

		public static BasketballServer.XPr		Xpr						= null;

		public static bool						ShowUIOnConnect			= true;
        public static List<string>              LstClientIDs            = new List<string>(); // current client list
        public static bool                      LoadProject             = true; // load project at connect
        public static bool                      VerifyOn                = false; // return code validation
        
        // gpi control
        public static bool                      UseGPIBugHide           = true;
        /// <summary>
        /// By default hide uses pin 1 and show pin 0, both on board 0.
        /// </summary>
        public static int                       GPIBugHidePin           = 1;
        public static int                       GPIBugHideBoard         = 0;
        public static int                       GPIBugShowPin           = 0;
        public static int                       GPIBugShowBoard         = 0;

        // ---------------------------------------------------------------------
        // ---------------------------------------------------------------------
        public static void ReadPreferences()
        {
            // SystemDataFolder() must end with a path separator, because the file name is appended
            // directly with no separator added.
            string settings = Utils.SystemDataFolder() + SettingsFile;

            // On first run there is no file, so the defaults from the field initializers are
            // written out and kept as they are.
            if (!File.Exists(settings))
            {
                WritePreferences();
                return;
            }
            IniFile file = new IniFile(settings);

            // Each current field value is the fallback for its key, and a missing key is written
            // back with it. Calling this after changing fields in code makes those changes the
            // saved defaults.
            Port            = file.ReadValueSaveIfMissing("Network", "Port", Port);

            ProjectFile     = file.ReadValueSaveIfMissing("Graphics", "ProjectFile", ProjectFile);
            LeaguesFolder   = file.ReadValueSaveIfMissing("Leagues", "Folder", LeaguesFolder);

            AnimateOn       = file.ReadValueSaveIfMissing("Output", "AnimateOn", AnimateOn);
            AnimateOff      = file.ReadValueSaveIfMissing("Output", "AnimateOff", AnimateOff);
            ShowClockBug    = file.ReadValueSaveIfMissing("Output", "ShowClockBug", ShowClockBug);
            ShowClockBigScore = file.ReadValueSaveIfMissing("Output", "ShowClockBigScore", ShowClockBigScore);

            // Some INI keys differ from the field names ("AllowMultipleClients",
            // "ShowXPressionUI"). Renaming a key orphans values in existing files, and
            // WritePreferences must use the same section and key.
            AllowMultiClients = file.ReadValueSaveIfMissing("Server", "AllowMultipleClients", AllowMultiClients);

            LoadProject     = file.ReadValueSaveIfMissing("XPression", "LoadProject", LoadProject);
            ShowUIOnConnect = file.ReadValueSaveIfMissing("XPression", "ShowXPressionUI", ShowUIOnConnect);

			FramebufferScorebar = file.ReadValueSaveIfMissing("XPression", "FramebufferScorebar", FramebufferScorebar);
			FramebufferOthers	= file.ReadValueSaveIfMissing("XPression", "FramebufferOthers", FramebufferOthers);

			LayerScorebar = file.ReadValueSaveIfMissing("XPression", "LayerScorebar", LayerScorebar);
			LayerOthers = file.ReadValueSaveIfMissing("XPression", "LayerOthers", LayerOthers);

            UseGPIBugHide       = file.ReadValueSaveIfMissing("GPI Hide Bug", "Enable", UseGPIBugHide);
            GPIBugHidePin       = file.ReadValueSaveIfMissing("GPI Hide Bug", "Pin", GPIBugHidePin);
            GPIBugHideBoard     = file.ReadValueSaveIfMissing("GPI Hide Bug", "Board", GPIBugHideBoard);

            // The show section has no Enable key; only the hide section is switched by
            // UseGPIBugHide.
            GPIBugShowPin       = file.ReadValueSaveIfMissing("GPI Show Bug", "Pin", GPIBugShowPin);
            GPIBugShowBoard     = file.ReadValueSaveIfMissing("GPI Show Bug", "Board", GPIBugShowBoard);
        }
        // ---------------------------------------------------------------------
        public static void WritePreferences()
        {
            // Every listed key is overwritten with the current value, so call this only after
            // ReadPreferences or deliberate edits, or saved settings are lost.
            IniFile file = new IniFile(Utils.SystemDataFolder() + SettingsFile);

            file.WriteValue("Network", "Port", Port);

            file.WriteValue("Graphics", "ProjectFile", ProjectFile);
            file.WriteValue("Leagues", "Folder", LeaguesFolder);

            file.WriteValue("Output", "AnimateOn", AnimateOn);
            file.WriteValue("Output", "AnimateOff", AnimateOff);
            file.WriteValue("Output", "ShowClockBug", ShowClockBug);
            file.WriteValue("Output", "ShowClockBigScore", ShowClockBigScore);

            file.WriteValue("Server", "AllowMultipleClients", AllowMultiClients);

            file.WriteValue("XPression", "LoadProject", LoadProject);
            file.WriteValue("XPression", "ShowXPressionUI", ShowUIOnConnect);

			file.WriteValue("XPression", "FramebufferScorebar", FramebufferScorebar);
			file.WriteValue("XPression", "FramebufferOthers", FramebufferOthers);

			file.WriteValue("XPression", "LayerScorebar", LayerScorebar);
			file.WriteValue("XPression", "LayerOthers", LayerOthers);

            file.WriteValue("GPI Hide Bug", "Enable", UseGPIBugHide);
            file.WriteValue("GPI Hide Bug", "Pin", GPIBugHidePin);
            file.WriteValue("GPI Hide Bug", "Board", GPIBugHideBoard);

            file.WriteValue("GPI Show Bug", "Pin", GPIBugShowPin);
            file.WriteValue("GPI Show Bug", "Board", GPIBugShowBoard);
        }
    }
}
