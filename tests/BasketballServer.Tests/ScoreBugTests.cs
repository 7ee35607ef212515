/*
 * Checks the score bar and the score summary. Values set on XPr before BugOn or BigScoreOn are
 * written when the scene goes on air, and later changes reach the tags of the scene on air at
 * once. Period numbers are turned into quarter, half and overtime labels, and timeouts and bonus
 * are shown through tag visibility and animation positions. Whether the bar and the summary
 * replace each other depends on LinkBugOnAndBigScore. Expected team text comes from the base
 * session, such as "Visitors" for team 1.
 */
using Xunit;

namespace BasketballServer.Tests
{
    // the score bug and the big score
    public class ScoreBugTests : OnSample
    {
        [Fact]
        public void BugOn_puts_the_score_bar_on_air_and_live_changes_reach_it()
        {
            // Scores set before BugOn are written when the scene goes on air.
            Xpr.vscore = 10;
            Xpr.hscore = 12;
            Xpr.BugOn();

            Assert.True(OnAir("Score Bar"));
            Assert.Equal("Visitors", Tag("Score Bar", "^TEAM 1"));
            Assert.Equal("10", Tag("Score Bar", "^SCORE TEAM 1"));
            Assert.Equal("12", Tag("Score Bar", "^SCORE TEAM 2"));

            // Changes made while the bar is on air reach its tags at once, with no further
            // command.
            Xpr.vscore = 13;
            Xpr.clock = "4:56";
            Xpr.shotclock = "14";
            Xpr.bugTitle = "RIVALRY WEEK";
            Assert.Equal("13", Tag("Score Bar", "^SCORE TEAM 1"));
            Assert.Equal("4:56", Tag("Score Bar", "^CLOCK"));
            Assert.Equal("14", Tag("Score Bar", "^SHOTCLOCK"));
            Assert.Equal("RIVALRY WEEK", Tag("Score Bar", "^GENERIC MSG"));

            Xpr.BugOff();
            Assert.False(OnAir("Score Bar"));
        }

        [Fact]
        public void Period_tags_name_quarters_halves_and_overtimes()
        {
            // With 4 regulation periods, period 2 reads as a quarter in both the long and the
            // short tag.
            Xpr.regulationPeriods = 4;
            Xpr.period = 2;
            Xpr.BugOn();
            Assert.Equal("2ND QUARTER", Tag("Score Bar", "^QUARTER"));
            Assert.Equal("2ND", Tag("Score Bar", "^QTR"));

            // With 2 regulation periods, period 2 is a half and period 3 is the first overtime,
            // shown as "OVERTIME" and "OT" without a number.
            Xpr.regulationPeriods = 2;
            Xpr.period = 2;
            Assert.Equal("2ND HALF", Tag("Score Bar", "^QUARTER"));

            Xpr.period = 3;
            Assert.Equal("OVERTIME", Tag("Score Bar", "^QUARTER"));
            Assert.Equal("OT", Tag("Score Bar", "^QTR"));

            // With 2 regulation periods, period 4 is the second overtime and is numbered in both
            // tags.
            Xpr.period = 4;
            Assert.Equal("2ND OVERTIME", Tag("Score Bar", "^QUARTER"));
            Assert.Equal("OT2", Tag("Score Bar", "^QTR"));
        }

        [Fact]
        public void Timeouts_and_bonus_show_on_the_bug()
        {
            Xpr.BugOn();
            Xpr.vtimeouts = 2;
            // A negative count is stored as 0, so no team 2 timeout shows; two visitor timeouts
            // show the second indicator but not the third.
            Xpr.htimeouts = -3;
            Assert.True(Shown("Score Bar", "^TIMEOUT 2 TEAM 1"));
            Assert.False(Shown("Score Bar", "^TIMEOUT 3 TEAM 1"));
            Assert.Equal(0, Xpr.htimeouts);
            Assert.False(Shown("Score Bar", "^TIMEOUT 1 TEAM 2"));
            // No scene named "^TIMEOUT" is ever loaded, so OnAir is false.
            Assert.False(OnAir("^TIMEOUT"));

            Xpr.vbonus = "BONUS";
            Assert.Equal("BONUS", Tag("Score Bar", "^BONUS TEAM 1"));
            Assert.True(Shown("Score Bar", "^SHOW BONUS TEAM 1"));
            // A bonus text runs the ^BONUS TEAM 1 animation to 10; clearing the text hides the tag
            // and puts the animation back at 0.
            Assert.Equal(10, AnimPosition("Score Bar", "^BONUS TEAM 1"));
            Xpr.vbonus = string.Empty;
            Assert.False(Shown("Score Bar", "^SHOW BONUS TEAM 1"));
            Assert.Equal(0, AnimPosition("Score Bar", "^BONUS TEAM 1"));
        }

        [Fact]
        public void Message_sponsor_and_clock_animate_only_while_the_bug_is_on()
        {
            // MsgOn while the bug is off does not load the score bar at all.
            Xpr.MsgOn("NOT ON AIR");
            Assert.Null(Scene("Score Bar"));

            Xpr.BugOn();
            Xpr.MsgOn("NEXT: HALFTIME SHOW");
            Xpr.BugSponsorOn();
            // The message and sponsor animations sit at 15 when on and return to 0 when off.
            Assert.Equal(15, AnimPosition("Score Bar", "^MSG"));
            Assert.Equal(15, AnimPosition("Score Bar", "^SPONSOR"));

            Xpr.MsgOff();
            Xpr.BugSponsorOff();
            Assert.Equal(0, AnimPosition("Score Bar", "^MSG"));
            Assert.Equal(0, AnimPosition("Score Bar", "^SPONSOR"));

            // Turning showClockBug off hides the clock on the bar already on air.
            Xpr.showClockBug = false;
            Assert.False(Shown("Score Bar", "^SHOW CLOCK"));
        }

        [Fact]
        public void BigScoreOn_shows_the_score_summary_with_title_and_location()
        {
            Xpr.location = "SPRINGFIELD, IL";
            Xpr.BigScoreOn("HALFTIME");

            Assert.True(OnAir("Score Summary"));
            Assert.Equal("HALFTIME", Tag("Score Summary", "^GENERIC MSG"));
            Assert.True(Shown("Score Summary", "^SHOW MSG"));
            Assert.Equal("SPRINGFIELD, IL", Tag("Score Summary", "^LOCATION"));

            // The summary scene picks up live score changes just as the bar does.
            Xpr.hscore = 44;
            Assert.Equal("44", Tag("Score Summary", "^SCORE TEAM 2"));

            Xpr.BigScoreOff();
            Assert.False(OnAir("Score Summary"));
        }

        [Fact]
        public void Bug_and_big_score_replace_each_other_only_when_linked_or_on_one_layer()
        {
            Xpr.BugOn();
            // An empty title hides the summary's message tag.
            Xpr.BigScoreOn(string.Empty);
            Assert.False(OnAir("Score Bar"));
            Assert.True(OnAir("Score Summary"));
            Assert.False(Shown("Score Summary", "^SHOW MSG"));

            // Linking is on by default, so BugOn and BigScoreOn each take the other scene off.
            Xpr.BugOn();
            Assert.True(OnAir("Score Bar"));
            Assert.False(OnAir("Score Summary"));

            // With the link off and the layers Reset sets, both scenes stay on air together.
            Xpr.LinkBugOnAndBigScore = false;
            Xpr.BigScoreOn(string.Empty);
            Assert.True(OnAir("Score Bar"));
            Assert.True(OnAir("Score Summary"));
        }
    }
}
