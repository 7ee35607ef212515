/*
 * Checks how the league, team and sponsor settings pick the image files the score bar shows. With
 * league NBL, visitor VIS and home HOM from the base session, logo tags resolve under the copied
 * leagues folder: League and Network images under Logos, team logos in per-code Logos subfolders,
 * and sponsors under Sponsors. The tests also cover the wide and square sponsor tags, folder
 * creation for a new league, logging of a missing league logo to the day's log file, and ClearAll
 * across several commands.
 */
using System;
using System.IO;
using MineRia;
using Xunit;

namespace BasketballServer.Tests
{
    // league and network themes; clear all; the error log
    public class LeagueTests : OnSample
    {
        [Fact]
        public void League_network_team_and_sponsor_logos_come_from_the_league_folders()
        {
            // network and bugSponsor are set before BugOn, so the bar goes on air with both logos
            // already chosen.
            Xpr.network = "CABLE";
            Xpr.bugSponsor = "ACME";
            Xpr.BugOn();

            Assert.EndsWith("/NBL/Logos/NBL/League.png", Logo("Score Bar", "^LOGO LEAGUE"));
            Assert.EndsWith("/NBL/Logos/Network/Network.png", Logo("Score Bar", "^LOGO NETWORK"));
            Assert.EndsWith("/NBL/Logos/VIS/Logo.png", Logo("Score Bar", "^LOGO TEAM 1"));
            // GetTagLogo reads the same path straight from the scene; backslashes are turned into
            // slashes, as Logo does, so the suffix match works on either separator.
            Assert.EndsWith("/NBL/Logos/VIS/Logo.png", Scene("Score Bar").GetTagLogo("^LOGO TEAM 1").Replace('\\', '/'));
            Assert.EndsWith("/NBL/Logos/HOM/Logo.png", Logo("Score Bar", "^LOGO TEAM 2"));
            Assert.True(Shown("Score Bar", "^LOGO TEAM 2"));
            Assert.EndsWith("/NBL/Sponsors/ACME/Sponsor.png", Logo("Score Bar", "^LOGO SPONSOR"));
            // With a sponsor set, the network-with-sponsor variant shows and the no-sponsor
            // variant is hidden.
            Assert.True(Shown("Score Bar", "^SHOW NETWORK WITH SPONSOR"));
            Assert.False(Shown("Score Bar", "^SHOW NETWORK NO SPONSOR"));
        }

        [Fact]
        public void A_wide_sponsor_logo_shows_the_wide_sponsor_tag()
        {
            Xpr.BugOn();
            Xpr.bugSponsor = "ACME";
            Assert.True(Shown("Score Bar", "^SHOW SPONSOR WIDE"));
            Assert.False(Shown("Score Bar", "^SHOW SPONSOR SQUARE"));

            // Copying the VIS team logo over the sponsor image swaps which of the wide and square
            // tags is shown, so the choice follows the image file itself.
            File.Copy(Globals.LeaguesFolder + "NBL/Logos/VIS/Logo.png", Globals.LeaguesFolder + "NBL/Sponsors/ACME/Sponsor.png", true);
            // Switching to "NONE" and back to "ACME" makes the server read the replaced file; the
            // assertions below depend on that reload.
            Xpr.bugSponsor = "NONE";
            Xpr.bugSponsor = "ACME";
            Assert.False(Shown("Score Bar", "^SHOW SPONSOR WIDE"));
            Assert.True(Shown("Score Bar", "^SHOW SPONSOR SQUARE"));

            // "NONE" hides the sponsor logo and both sponsor shape tags.
            Xpr.bugSponsor = "NONE";
            Assert.False(Shown("Score Bar", "^LOGO SPONSOR"));
            Assert.False(Shown("Score Bar", "^SHOW SPONSOR SQUARE"));
        }

        [Fact]
        public void A_new_league_gets_its_folders()
        {
            // Setting a league with no folder creates its folder tree under LeaguesFolder, down to
            // Logos/Network.
            Xpr.league = "EXPANSION";
            Assert.True(Directory.Exists(Globals.LeaguesFolder + "EXPANSION/Logos/Network"));

            Xpr.BugOn();
            // The new league has no VIS logo, so the team logo tag stays hidden.
            Assert.False(Shown("Score Bar", "^LOGO TEAM 1"));
        }

        [Fact]
        public void LeagueLogo_is_looked_up_in_the_league_logo_folder_and_a_missing_one_is_logged()
        {
            // The log file is named for today's date; logging a marker first makes sure it exists,
            // so its length marks where this test's output starts.
            string strLogFile = Utilities.BaseCommonAppPath() + "/logs/" + DateTime.Now.ToString("yyyy-MM-dd") + ".log";
            ErrorLog.Log("leagueLogo test");
            long nLength = new FileInfo(strLogFile).Length;

            Xpr.leagueLogo = "League.png";
            // Both forms of the existing logo, with and without the extension, resolve without
            // logging; only the missing Trophy.png adds a line, which is tab-separated and starts
            // with the date.
            Xpr.leagueLogo = "League";
            Xpr.leagueLogo = "Trophy.png";

            // The substring from the saved length keeps only the lines written by the three
            // assignments.
            string[] lines = File.ReadAllText(strLogFile).Substring((int)nLength).Trim().Split('\n');
            Assert.Single(lines);
            Assert.EndsWith("\tError\tUnable to locate the logo file 'Trophy.png' for 'NBL'.", lines[0]);
            Assert.StartsWith(DateTime.Now.ToString("yyyy-MM-dd "), lines[0]);
        }

        [Fact]
        public void ClearAll_takes_every_scene_off_air()
        {
            Xpr.BugOn();
            Xpr.NamesOn("", "AL", "", "");
            Xpr.OtherBoardOn("Halftime Show");
            Xpr.PlayerInfoOn("", "", Kv("Name", "JOE DOE"), "");

            // ClearAll takes down the scenes put up by four different commands; BugOn afterwards
            // shows that the bug can still go back on.
            Xpr.ClearAll();
            Assert.False(OnAir("Score Bar") || OnAir("TALENT LEFT") || OnAir("Halftime Show") || OnAir("L3 Player 2 Line"));

            Xpr.BugOn();
            Assert.True(OnAir("Score Bar"));
        }
    }
}
