/*
 * Drives the board calls on Xpr and checks the results with the scene helpers inherited from
 * OnSample: whether a scene is on air, a tag's text, whether an object is shown, a scene's layer
 * index and an anim position. Each test puts its boards on air, checks tags chosen to prove how
 * rows map to slots and how scenes are picked by row count, then takes them off and asserts they
 * have left the air.
 */
using System.Collections;
using System.IO;
using MineRia;
using Xunit;

namespace BasketballServer.Tests
{
    // line-ups, game summary, other games' scores, generic and sponsors boards, other boards
    public class BoardTests : OnSample
    {
        /// <summary>
        /// Builds rows numbered from 1. Odd numbers are forwards ("F", "FORWARD") and even numbers
        /// guards, so player 4 is G and player 5 is F.
        /// </summary>
        private static ArrayList lineUp(int nPlayers)
        {
            ArrayList als = new ArrayList();
            for (int i = 1; i <= nPlayers; i++)
                als.Add(Kv("Num", i.ToString(), "Name", "PLAYER " + i, "Firstname", "FIRST " + i, "Lastname", "LAST " + i,
                    "Pos", i % 2 == 0 ? "G" : "F", "PosLong", i % 2 == 0 ? "GUARD" : "FORWARD"));
            return als;
        }

        [Fact]
        public void Line_ups_go_on_with_their_players_and_off()
        {
            // With an empty last argument, the slab uses the NO SPONSOR scene.
            Xpr.LineUpsSlabOn("STARTERS", Team("VIS"), lineUp(5), "");
            Assert.True(OnAir("SLAB LEFT LineUP NO SPONSOR"));
            Assert.Equal("PLAYER 5", Tag("SLAB LEFT LineUP NO SPONSOR", "^PLAYER 5"));
            Assert.Equal("FIRST 5", Tag("SLAB LEFT LineUP NO SPONSOR", "^FIRSTNAME PLAYER 5"));
            Assert.Equal("LAST 5", Tag("SLAB LEFT LineUP NO SPONSOR", "^LASTNAME PLAYER 5"));

            // Five visiting and four home players. Home players fill the TEAM 2 tags, while
            // ^POSITION 5 and ^POSITION 4 show the odd/even rule.
            Xpr.LineUpsFSOn("STARTING LINEUPS", "", Team("VIS"), Team("HOM"), lineUp(5), lineUp(4), "");
            Assert.Equal("PLAYER 4", Tag("STARTING LINEUP FULLSCREEN", "^PLAYER 4 TEAM 2"));
            Assert.Equal("FIRST 4", Tag("STARTING LINEUP FULLSCREEN", "^FIRSTNAME PLAYER 4 TEAM 2"));
            Assert.Equal("LAST 4", Tag("STARTING LINEUP FULLSCREEN", "^LASTNAME PLAYER 4 TEAM 2"));
            Assert.Equal("GUARD", Tag("STARTING LINEUP FULLSCREEN", "^POSITIONLONG PLAYER 4 TEAM 2"));
            Assert.Equal("F", Tag("STARTING LINEUP FULLSCREEN", "^POSITION 5"));
            Assert.Equal("G", Tag("STARTING LINEUP FULLSCREEN", "^POSITION 4"));

            // Each layout has its own off call; both are needed before neither scene is on air.
            Xpr.LineUpsOff();
            Xpr.LineUpsFSOff();
            Assert.False(OnAir("SLAB LEFT LineUP NO SPONSOR") || OnAir("STARTING LINEUP FULLSCREEN"));
        }

        [Fact]
        public void A_short_line_up_fills_from_the_bottom_and_stops_at_its_last_player()
        {
            // Five players on the twelve-slot layout fill slots 8 to 12 (12 - 5 + 1 = 8), so slot
            // 7 stays empty and player 1 lands in slot 8.
            Xpr.LineUpsOn("BENCH", Team("HOM"), lineUp(5), "");
            Assert.Equal(string.Empty, Tag("SLAB LEFT LineUP 1-12 BASE", "^PLAYER 7"));
            Assert.Equal("PLAYER 1", Tag("SLAB LEFT LineUP 1-12 BASE", "^PLAYER 8"));
            Assert.Equal("FIRST 1", Tag("SLAB LEFT LineUP 1-12 BASE", "^FIRSTNAME PLAYER 8"));
            Assert.Equal("LAST 1", Tag("SLAB LEFT LineUP 1-12 BASE", "^LASTNAME PLAYER 8"));
            Assert.Equal("PLAYER 5", Tag("SLAB LEFT LineUP 1-12 BASE", "^PLAYER 12"));
            // the '^ON 5' event is 55 frames after the '^ON' clip
            Assert.Equal(55, AnimPosition("SLAB LEFT LineUP 1-12 BASE", "^ON"));
        }

        [Fact]
        public void Game_summary_picks_the_nearest_scene_for_its_lines()
        {
            // Zero lines map to 2, while two and nine lines map to 5.
            Assert.Equal(2, Xpr.GameSummarySceneCount(0));
            Assert.Equal(5, Xpr.GameSummarySceneCount(2));
            Assert.Equal(5, Xpr.GameSummarySceneCount(9));

            // Each row is category, team 1 value, team 2 value, so ^STAT 3 TEAM 2 reads the third
            // row's last item, "19". With four rows, ^CAT 5 is empty.
            ArrayList stats = new ArrayList { new ArrayList { "FG%", "45", "51" }, new ArrayList { "REB", "30", "28" },
                new ArrayList { "AST", "12", "19" }, new ArrayList { "TO", "9", "14" } };
            Xpr.GameSummaryOn("FINAL", Team("VIS"), Team("HOM"), stats, "ACME");
            Assert.True(OnAir("GAME SUMMARY 5"));
            Assert.Equal("TO", Tag("GAME SUMMARY 5", "^CAT 4"));
            Assert.Equal("19", Tag("GAME SUMMARY 5", "^STAT 3 TEAM 2"));
            Assert.Equal(string.Empty, Tag("GAME SUMMARY 5", "^CAT 5"));

            // Six rows still use GAME SUMMARY 5, and the fifth row now fills ^CAT 5.
            stats.Add(new ArrayList { "STL", "5", "6" });
            stats.Add(new ArrayList { "BLK", "2", "3" });
            Xpr.GameSummaryOn("FINAL", Team("VIS"), Team("HOM"), stats, "");
            Assert.Equal("STL", Tag("GAME SUMMARY 5", "^CAT 5"));

            // Two filled lines and two blanks choose the three-line scene.
            Xpr.GameSummaryInfoOn("FINAL", Team("VIS"), Team("HOM"), new ArrayList { "LINE 1", "LINE 2", "", "" }, "");
            Assert.True(OnAir("GAME SUMMARY 3 LINES"));
            Assert.Equal("LINE 2", Tag("GAME SUMMARY 3 LINES", "^INFO 2"));

            // One off call clears both summary scenes.
            Xpr.GameSummaryOff();
            Assert.False(OnAir("GAME SUMMARY 5") || OnAir("GAME SUMMARY 3 LINES"));
        }

        [Fact]
        public void Other_games_pick_the_scene_by_the_number_of_games()
        {
            // Rows are team 1, score 1, team 2, score 2, period, clock. FINAL with no period hides
            // the period. "3RD" and "2:11" are joined with a space. The leader gets the arrow: 88
            // beats 80 and 42 beats 40, while the 10–10 tie shows neither arrow.
            ArrayList games = new ArrayList
            {
                new ArrayList { Team("VIS"), "88", Team("HOM"), "80", "", "FINAL" },
                new ArrayList { Team("HOM"), "40", Team("VIS"), "42", "3RD", "2:11" },
                new ArrayList { Team("VIS"), "10", Team("HOM"), "10", "1ST", "" },
            };
            Xpr.OtherGameScoresOn("TODAY'S SCORES", "", games, "");
            Assert.True(OnAir("TODAYS GAMES 3"));
            Assert.True(Shown("TODAYS GAMES 3", "^SHOW GAMES 3"));
            Assert.Equal("FINAL", Tag("TODAYS GAMES 3", "^GAME 1 FINAL"));
            Assert.False(Shown("TODAYS GAMES 3", "^GAME 1 SHOW PERIOD"));
            Assert.True(Shown("TODAYS GAMES 3", "^GAME 2 SHOW PERIOD"));
            Assert.True(Shown("TODAYS GAMES 3", "^GAME 1 ARROW TEAM 1"));
            Assert.Equal("3RD 2:11", Tag("TODAYS GAMES 3", "^GAME 2 PERIOD"));
            Assert.True(Shown("TODAYS GAMES 3", "^GAME 2 ARROW TEAM 2"));
            Assert.False(Shown("TODAYS GAMES 3", "^GAME 3 ARROW TEAM 1") || Shown("TODAYS GAMES 3", "^GAME 3 ARROW TEAM 2"));

            // Two games use the base TODAYS GAMES scene.
            Xpr.OtherGameScoresOn("", "", games.GetRange(0, 2), "");
            Assert.True(OnAir("TODAYS GAMES"));

            // no more than four games: five or six take the four-game layout
            games.AddRange(games.GetRange(0, 3));
            // Six games take the four-game layout and show only its own group.
            Xpr.OtherGameScoresOn("", "", games, "");
            Assert.True(Shown("TODAYS GAMES 4", "^SHOW GAMES 4"));
            Assert.False(Shown("TODAYS GAMES 4", "^SHOW GAMES 2") || Shown("TODAYS GAMES 4", "^SHOW GAMES 3"));
            Xpr.OtherGameScoresOff();
            Assert.False(OnAir("TODAYS GAMES") || OnAir("TODAYS GAMES 3") || OnAir("TODAYS GAMES 4"));
        }

        [Fact]
        public void Generic_and_sponsors_boards_use_the_scene_and_layer_the_client_gives()
        {
            // The board's Layer "Scorebug" plus LayerOffset 2 gives LayerScorebar + 2. Two info
            // lines show ^SHOW 2 INFO and not ^SHOW 3+ INFO.
            Xpr.GenBoardOn(Kv("Scene", "Generic Board", "Framebuffer", "Others", "Layer", "Scorebug", "LayerOffset", "2"),
                "INJURY REPORT", "", "", Team("VIS"), Team("HOM"), new ArrayList { "OUT" }, new ArrayList(),
                new ArrayList { "ONE", "TWO" }, new ArrayList { "LONG" }, "");
            Assert.True(OnAir("Generic Board"));
            Assert.Equal(Globals.LayerScorebar + 2, Scene("Generic Board").LayerIndex);
            Assert.Equal("OUT", Tag("Generic Board", "^INFO 1 TEAM 1"));
            Assert.Equal("TWO", Tag("Generic Board", "^INFO 2"));
            Assert.True(Shown("Generic Board", "^SHOW 2 INFO"));
            Assert.False(Shown("Generic Board", "^SHOW 3+ INFO"));

            // the same board with other lines of the same count, then with none
            ArrayList board = Kv("Scene", "Generic Board", "Framebuffer", "Others", "Layer", "Scorebug", "LayerOffset", "2");
            Xpr.GenBoardOn(board, "INJURY REPORT", "", "", Team("VIS"), Team("HOM"), new ArrayList { "OUT" }, new ArrayList(),
                new ArrayList { "THREE", "FOUR" }, new ArrayList { "LONG" }, "");
            Assert.Equal("FOUR", Tag("Generic Board", "^INFO 2"));
            Xpr.GenBoardOn(board, "INJURY REPORT", "", "", Team("VIS"), Team("HOM"), new ArrayList { "OUT" }, new ArrayList(),
                new ArrayList { "THREE", "FOUR" }, new ArrayList { "LONGER" }, "");
            Assert.Equal("LONGER", Tag("Generic Board", "^INFOLONG 1"));
            // Null line lists empty ^INFO 1 and hide ^SHOW 1+ INFO.
            Xpr.GenBoardOn(board, "INJURY REPORT", "", "", Team("VIS"), Team("HOM"), new ArrayList { "OUT" }, new ArrayList(), null, null, "");
            Assert.Equal(string.Empty, Tag("Generic Board", "^INFO 1"));
            Assert.False(Shown("Generic Board", "^SHOW 1+ INFO"));
            Xpr.GenBoardOff();
            Assert.False(OnAir("Generic Board"));

            // Given only a Scene, the board lands on layer 1. One sponsor shows logo 1 and hides
            // logo 2.
            Xpr.SponsorsOn(Kv("Scene", "Sponsors Board"), new ArrayList { "ACME" });
            Assert.True(OnAir("Sponsors Board"));
            Assert.Equal(1, Scene("Sponsors Board").LayerIndex);
            Assert.True(Shown("Sponsors Board", "^LOGO SPONSOR 1"));
            Assert.False(Shown("Sponsors Board", "^LOGO SPONSOR 2"));
            Xpr.SponsorsOff();
            Assert.False(OnAir("Sponsors Board"));
        }

        [Fact]
        public void Other_boards_are_the_scenes_not_listed_in_mainscenes()
        {
            // With no main-scenes file, GetOtherBoards returns 70 names.
            string strMainScenes = Utils.SystemDataFolder() + Globals.MainScenesFile;
            File.Delete(strMainScenes);
            Assert.Equal(70, Xpr.GetOtherBoards().Count);

            // With the shipped list copied in, only two scenes are left. The finally block deletes
            // the file again, so other tests run without it.
            File.Copy(Path.Combine(Sample, "..", "..", "..", "src", "BasketballServer", "mainscenes.txt"), strMainScenes);
            try
            {
                Assert.Equal(new ArrayList { "Weather Delay", "Halftime Show" }, Xpr.GetOtherBoards());
            }
            finally
            {
                File.Delete(strMainScenes);
            }

            // Boards are put on air by scene name, even with the list file gone.
            Xpr.OtherBoardOn("Weather Delay");
            Assert.True(OnAir("Weather Delay"));
            Xpr.OtherBoardOff();
            Assert.False(OnAir("Weather Delay"));
        }
    }
}
