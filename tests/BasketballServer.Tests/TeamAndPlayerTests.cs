/*
 * Checks the team and player board commands. Each On call fills a named scene from (key, value)
 * lists built with Kv and team XML built with Team, and shows the variant tag chosen by a layout
 * name or a stat count; each Off call takes down its group of scenes. The shared player record has
 * TeamCode HOM, which resolves to the base session's home team, so team tags show "Home Team" and
 * headshots come from that team's folder.
 */
using System.Collections;
using Xunit;

namespace BasketballServer.Tests
{
    // team boards and player boards
    public class TeamAndPlayerTests : OnSample
    {
        /// <summary>
        /// One player record shared by the tests: Info3 is the value expected on the fourth line of
        /// the four-line board, and Age appears as "Age: 24" on the bio.
        /// </summary>
        private static readonly ArrayList Player = Kv("Name", "JOE DOE", "Firstname", "JOE", "Lastname", "DOE", "Num", "23",
            "Pos", "G", "TeamCode", "HOM", "Age", "24", "Hometown", "SPRINGFIELD", "Info1", "18 PPG", "Info2", "6 APG", "Info3", "ALL-STAR");

        [Fact]
        public void Team_boards_go_on_with_their_stats_and_off()
        {
            // Stat keys come in pairs: "Stats1" names category 1 and "Stats1_Value1" is its first
            // value, filling ^CAT 1 and ^STAT 1; the team tag shows the long name that Team
            // builds.
            Xpr.TeamStatsOn("TEAM STATS", "FIRST HALF", Team("VIS"), Kv("Stats1", "FG%", "Stats1_Value1", "48.2"), "ACME");
            Assert.True(OnAir("L3 Team Stat"));
            Assert.Equal("FG%", Tag("L3 Team Stat", "^CAT 1"));
            Assert.Equal("48.2", Tag("L3 Team Stat", "^STAT 1"));
            Assert.Equal("VIS Long", Tag("L3 Team Stat", "^TEAM 1"));

            // The overload taking two team codes and one stat fills the comparison scene, and
            // TeamStatsOff takes it off.
            Xpr.TeamStatsOn("VIS", "HOM", "REBOUNDS", "21", "17");
            Assert.Equal("21", Tag("Team Comparisons", "^STAT TEAM 1"));
            Xpr.TeamStatsOff();
            Assert.False(OnAir("Team Comparisons"));

            Xpr.TeamQuickNoteOn("NOTE", "", Team("HOM"), "WON 8 STRAIGHT", "");
            Assert.Equal("WON 8 STRAIGHT", Tag("L3 TEAM QUICKNOTE", "^INFO"));
            // TeamOff clears both the stat lower third and the quick-note lower third.
            Xpr.TeamOff();
            Assert.False(OnAir("L3 Team Stat") || OnAir("L3 TEAM QUICKNOTE"));

            // The layout name "4x2 Stats" shows ^SHOW 4x2 STATS and hides the other layouts;
            // "Stats1_Value2" lands in column 2 as ^STAT 1_2.
            Xpr.TeamSlabStatsOn("SEASON", "", "4x2 Stats", Team("HOM"), Kv("Stats1", "PTS", "Stats1_Value1", "80", "Stats1_Value2", "75"), "");
            Assert.True(Shown("Team Slab Stats", "^SHOW 4x2 STATS"));
            Assert.False(Shown("Team Slab Stats", "^SHOW 3 INFO"));
            Assert.Equal("75", Tag("Team Slab Stats", "^STAT 1_2"));
            // Passing a sponsor also puts the sponsor slab on air, and TeamSlabOff removes both
            // slabs.
            Xpr.TeamSlabInfoOn("SEASON", "", "3 Info", Team("HOM"), Kv("Info1", "12-3"), "ACME");
            Assert.True(OnAir("Team Slab Sponsor"));
            Xpr.TeamSlabOff();
            Assert.False(OnAir("Team Slab Stats") || OnAir("Team Slab Sponsor"));

            Xpr.TeamFSStatsOn("SEASON", "", "3x1 Stats", Team("VIS"), Kv("Stats1", "PTS", "Stats1_Value1", "80"), "");
            Assert.Equal("80", Tag("Team Bio Stat Base", "^STAT 1"));
            Xpr.TeamFSOff();
            Assert.False(OnAir("Team Bio Stat Base"));
        }

        [Fact]
        public void TeamInfoOn_uses_the_generic_shell_without_a_team()
        {
            // With an empty team string TeamInfoOn uses the generic two-line shell; with a team
            // and three info lines it uses the team three-line scene.
            Xpr.TeamInfoOn("HEADLINE", "", string.Empty, Kv("Info1", "ONE", "Info2", "TWO"), "");
            Assert.True(OnAir("Generic Shell 2 Line"));
            Assert.Equal("TWO", Tag("Generic Shell 2 Line", "^INFO 2"));

            Xpr.TeamInfoOn("HEADLINE", "", Team("VIS"), Kv("Info1", "ONE", "Info2", "TWO", "Info3", "THREE"), "");
            Assert.True(OnAir("L3 Team 3 Line"));
            Assert.Equal("THREE", Tag("L3 Team 3 Line", "^INFO 3 TEAM"));
        }

        [Fact]
        public void Lower_third_player_boards_go_on_with_the_player_and_off()
        {
            // Only Stats1 and Stats3 are given, yet the three-stat variant shows, so the variant
            // follows the highest stat index rather than the count.
            Xpr.PlayerStatsOn("TONIGHT", "", Player, Kv("Stats1", "PTS", "Stats1_Value1", "31", "Stats3", "AST", "Stats3_Value1", "7"), "");
            Assert.True(OnAir("L3 Player Stat"));
            Assert.Equal("JOE DOE", Tag("L3 Player Stat", "^PLAYER"));
            Assert.Equal("Home Team", Tag("L3 Player Stat", "^TEAM PLAYER"));
            Assert.True(Shown("L3 Player Stat", "^SHOW 3 STATS"));
            Assert.False(Shown("L3 Player Stat", "^SHOW 2 STATS"));

            Xpr.PlayerInfoOn("", "", Player, "");
            Assert.Equal("ALL-STAR", Tag("L3 Player 4 Line", "^INFO 3 PLAYER"));
            // With false the bio goes to the scene whose name ends in "Women", as PlayerFSBioOn
            // does further down, and the age is shown with an "Age: " prefix.
            Xpr.PlayerBioOn(false, "", "", Player, "");
            Assert.Equal("Age: 24", Tag("L3 Player Bio 2 lines Women", "^AGE PLAYER"));
            // Coach data needs only Name, which fills the same ^PLAYER tag.
            Xpr.CoachInfoOn("HEAD COACH", "", Kv("Name", "AL COACH"), "");
            Assert.Equal("AL COACH", Tag("L3 Coach", "^PLAYER"));
            Xpr.PlayerQuickNoteOn("", "", Player, "CAREER HIGH", "");
            Assert.Equal("CAREER HIGH", Tag("L3 PLAYER QUICKNOTE", "^INFO"));

            // PlayerOff clears all five player lower thirds from this test.
            Xpr.PlayerOff();
            Assert.False(OnAir("L3 Player Stat") || OnAir("L3 Player 4 Line") || OnAir("L3 Player Bio 2 lines Women") || OnAir("L3 Coach") || OnAir("L3 PLAYER QUICKNOTE"));
        }

        [Fact]
        public void Slab_and_full_screen_player_boards_show_the_headshot()
        {
            // The headshot name is resolved under Headshots/HOM, HOM being the player's TeamCode.
            Xpr.PlayerSlabStatsOn("SEASON", "3x1 Stats", "doe.png", Player, Kv("Stats1", "PTS", "Stats1_Value1", "22.5"), "");
            Assert.True(OnAir("Slab Player"));
            Assert.Equal("22.5", Tag("Slab Player", "^STAT 1"));
            Assert.EndsWith("/Headshots/HOM/doe.png", Logo("Slab Player", "^HEADSHOT PLAYER"));
            Assert.True(Shown("Slab Player", "^HEADSHOT PLAYER"));

            Xpr.PlayerSlabInfoOn("", "4 Info", "", Player, "");
            // A headshot file that does not exist hides the headshot tag instead of failing.
            Xpr.PlayerSlabBioOn(true, "", "", "missing.png", Player, "");
            Assert.True(OnAir("Slab Left Player Stats") && OnAir("Slab Bio"));
            Assert.False(Shown("Slab Bio", "^HEADSHOT PLAYER"));
            Xpr.PlayerSlabOff();
            Assert.False(OnAir("Slab Player") || OnAir("Slab Left Player Stats") || OnAir("Slab Bio"));

            // "Stats5_Value2" in the "5x2 Stats" layout fills row 5, column 2, as ^STAT 5_2.
            Xpr.PlayerFSStatsOn("", "", "5x2 Stats", "doe.png", Player, Kv("Stats5", "BLK", "Stats5_Value2", "3"), "");
            Assert.Equal("3", Tag("Player Bio Stat Base", "^STAT 5_2"));
            Xpr.PlayerFSBioOn(false, "", "5 Info", "doe.png", Player, "");
            Assert.True(Shown("Player Bio Note Base Women", "^SHOW 5 INFO"));
            Xpr.PlayerFSOff();
            Assert.False(OnAir("Player Bio Stat Base") || OnAir("Player Bio Note Base Women"));
        }

        [Fact]
        public void Comparisons_fill_one_column_per_player()
        {
            // The second player has only Name and TeamCode, which is enough for its column.
            ArrayList players = new ArrayList { Player, Kv("Name", "MO ROE", "TeamCode", "VIS") };
            // With two players the "Player COMP 2H" scene is used, and 3 stats for 2 players shows
            // ^SHOW 3x2 STATS; the headshot list runs parallel to the players, with "" for none,
            // and "Stats2_Value2" is stat 2 of player 2.
            Xpr.PlayerCompStatsOn("", "", 2, 3, new ArrayList { "doe.png", "" }, players, Kv("Stats2", "REB", "Stats2_Value2", "11"), "");
            Assert.Equal("MO ROE", Tag("Player COMP 2H", "^PLAYER 2"));
            Assert.Equal("11", Tag("Player COMP 2H", "^STAT 2 PLAYER 2"));
            Assert.True(Shown("Player COMP 2H", "^SHOW 3x2 STATS"));
            // An info count of 4 shows ^SHOW 4 INFO, and the plain list gives one info value per
            // player, "B" for player 2.
            Xpr.PlayerCompInfoOn("", "", 2, 4, new ArrayList { "", "" }, players, new ArrayList { "A", "B" }, "");
            Assert.True(Shown("Player COMP 2H", "^SHOW 4 INFO"));
            Assert.Equal("B", Tag("Player COMP 2H", "^INFO 2"));
            Xpr.PlayerCompOff();
            Assert.False(OnAir("Player COMP 2H"));

            // Counts 5 and 2 pick "FS 5x2-4 BASE" and ^SHOW 5x2 STATS; "Name5" and "Stats5_Value2"
            // fill row 5.
            Xpr.FSStatsOn("LEADERS", "", 5, 2, Team("VIS"), Team("HOM"), Kv("Title2", "REB", "Name5", "LAST", "Stats5_Value2", "9"), "");
            Assert.Equal("LAST", Tag("FS 5x2-4 BASE", "^NAME 5"));
            Assert.Equal("9", Tag("FS 5x2-4 BASE", "^STAT 5_2"));
            Assert.True(Shown("FS 5x2-4 BASE", "^SHOW 5x2 STATS"));
            Xpr.FSStatsOff();
            Assert.False(OnAir("FS 5x2-4 BASE"));
        }
    }
}
