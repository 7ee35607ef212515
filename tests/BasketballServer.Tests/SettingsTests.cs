/*
 * Checks that Globals.WritePreferences and ReadPreferences round-trip values through the INI
 * settings file in the system data folder. Reading a file with missing or unparsable keys keeps
 * the current values and writes them back. Comments, section order and unknown values are kept.
 * Each test starts with no settings file and deletes it afterwards.
 */
using System;
using System.IO;
using MineRia;
using Xunit;

namespace BasketballServer.Tests
{
    // settings through Globals and IniFile
    public class SettingsTests : IDisposable
    {
        private readonly string m_strFile;

        public SettingsTests()
        {
            OnSample.Reset();
            // Reset runs first so SettingsFile already holds the test file name when the path is
            // built.
            m_strFile = Utils.SystemDataFolder() + Globals.SettingsFile;
            File.Delete(m_strFile);
        }

        public void Dispose()
        {
            File.Delete(m_strFile);
        }

        [Fact]
        public void Preferences_round_trip_through_the_settings_file()
        {
            Globals.Port = 65432;
            Globals.ProjectFile = @"D:\Graphics\Finals.xpf";
            Globals.AllowMultiClients = true;
            Globals.LayerOthers = 3;
            Globals.WritePreferences();

            // Values are changed before reading, which shows that the asserted ones come from the
            // file.
            Globals.Port = 1;
            Globals.ProjectFile = string.Empty;
            Globals.AllowMultiClients = false;
            Globals.LayerOthers = 1;
            Globals.ReadPreferences();

            Assert.Equal(65432, Globals.Port);
            Assert.Equal(@"D:\Graphics\Finals.xpf", Globals.ProjectFile);
            Assert.True(Globals.AllowMultiClients);
            Assert.Equal(3, Globals.LayerOthers);
        }

        [Fact]
        public void Missing_or_unreadable_values_get_their_defaults_written_and_the_rest_is_kept()
        {
            // "many" is not a number and "yes" is not a boolean, so Port and AllowMultipleClients
            // keep their current values; the section is written in lower case on purpose.
            File.WriteAllText(m_strFile, "; site settings\n[network]\nport = many\n[Server]\nAllowMultipleClients=yes\n[Leagues]\nFolder=L:\\Leagues\\\n");
            Globals.Port = 65100;
            Globals.AllowMultiClients = false;

            Globals.ReadPreferences();

            Assert.Equal(65100, Globals.Port);
            Assert.False(Globals.AllowMultiClients);
            Assert.Equal(@"L:\Leagues\", Globals.LeaguesFolder);
            string[] lines = File.ReadAllLines(m_strFile);
            // The comment and the "[network]" header stay in place, and the port line is rewritten
            // under it as "Port", so the section match ignores case.
            Assert.Equal("; site settings", lines[0]);
            Assert.Equal("[network]", lines[1]);
            Assert.Equal("Port=65100", lines[2]);
            Assert.Contains("AllowMultipleClients=False", lines);
            Assert.Contains("Folder=L:\\Leagues\\", lines);
            // A section missing from the file, such as [XPression], is added with its default
            // values.
            Assert.Contains("[XPression]", lines);
            Assert.Contains("ShowXPressionUI=False", lines);
        }

        [Fact]
        public void Without_a_settings_file_the_defaults_are_written()
        {
            // Without a file, reading keeps the current Port and writes it out.
            Globals.Port = 65100;
            Globals.ReadPreferences();
            Assert.Contains("Port=65100", File.ReadAllLines(m_strFile));
        }
    }
}
