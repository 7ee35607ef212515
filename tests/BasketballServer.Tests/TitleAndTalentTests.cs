/*
 * Tests drive the title, locator, coming-up, talent-name and guest graphics through Xpr, then use
 * the base class's OnAir, Tag and Shown helpers to check which scene is on air and what its tags
 * hold. Each test sets Xpr flags or passes strings and then asserts on scene state. Later calls in
 * the same test change which scene is expected on air.
 */
using Xunit;

namespace BasketballServer.Tests
{
    // title, locator, coming up; talent names and guest
    public class TitleAndTalentTests : OnSample
    {
        [Fact]
        public void Title_locator_and_coming_up_go_on_and_off_air()
        {
            // The record flag is set before TitleOn, so team 1's record "20-4" is expected in
            // ^RECORD TEAM 1 with its show tag on.
            Xpr.titleShowRecords = true;
            Xpr.TitleOn("CONFERENCE FINAL", "GAME 3", "THE ARENA", "SPRINGFIELD", "1", "20-4", "5", "18-6", "ACME");
            Assert.True(OnAir("Locator Full Page Title"));
            Assert.Equal("CONFERENCE FINAL", Tag("Locator Full Page Title", "^TITLE"));
            Assert.Equal("20-4", Tag("Locator Full Page Title", "^RECORD TEAM 1"));
            Assert.True(Shown("Locator Full Page Title", "^SHOW RECORD TEAM 1"));

            Xpr.LocatorOn("LIVE", "", "THE ARENA", "SPRINGFIELD", "");
            Xpr.ComingUpOn("COMING UP", "", "THE ARENA", "", "");
            Assert.Equal("THE ARENA", Tag("Locator", "^LOCATION"));
            Assert.True(OnAir("Locator Coming Up"));

            Xpr.TitleOff();
            Xpr.LocatorOff();
            Xpr.ComingUpOff();
            Assert.False(OnAir("Locator Full Page Title") || OnAir("Locator") || OnAir("Locator Coming Up"));
        }

        [Fact]
        public void Title_shows_scores_only_when_asked()
        {
            // The score is 50, but titleShowScores is not set yet, so the first TitleOn must leave
            // ^SCORE TEAM 1 empty and hidden.
            Xpr.vscore = 50;
            Xpr.TitleOn("FINAL", "", "", "", "", "", "", "", "");
            Assert.Equal(string.Empty, Tag("Locator Full Page Title", "^SCORE TEAM 1"));
            Assert.False(Shown("Locator Full Page Title", "^SHOW SCORE TEAM 1"));
            Xpr.TitleOff();

            // With the flag set, the same TitleOn call must now fill in "50" and show it.
            Xpr.titleShowScores = true;
            Xpr.TitleOn("FINAL", "", "", "", "", "", "", "", "");
            Assert.Equal("50", Tag("Locator Full Page Title", "^SCORE TEAM 1"));
            Assert.True(Shown("Locator Full Page Title", "^SHOW SCORE TEAM 1"));
        }

        [Fact]
        public void NamesOn_picks_the_scene_by_the_names_given()
        {
            // The first argument is a heading, and a single name passed in the third slot selects
            // TALENT CENTER.
            Xpr.NamesOn("ON THE CALL", "", "JANE ROE", "");
            Assert.True(OnAir("TALENT CENTER"));
            Assert.Equal("JANE ROE", Tag("TALENT CENTER", "^NAME 1"));

            // A name only in the last slot selects TALENT RIGHT instead.
            Xpr.NamesOn("", "", "", "JOHN DOE");
            Assert.Equal("JOHN DOE", Tag("TALENT RIGHT", "^NAME"));
            // These three calls add names one at a time; afterwards the left, two-name and
            // three-name scenes are all expected on air.
            Xpr.NamesOn("", "AL", "", "");
            Xpr.NamesOn("", "AL", "BO", "");
            Xpr.NamesOn("", "AL", "BO", "CY");
            Assert.True(OnAir("TALENT LEFT") && OnAir("TALENT 2 NAME") && OnAir("TALENT 3 NAME"));
            Assert.Equal("CY", Tag("TALENT 3 NAME", "^NAME 3"));

            Xpr.NamesOff();
            // After NamesOff none of the five talent scenes may remain on air.
            Assert.False(anyTalentOnAir());

            // a first and a third name only: no scene fits
            Xpr.NamesOn("", "AL", "", "CY");
            Assert.False(anyTalentOnAir());
        }

        /// <summary>
        /// Covers every talent scene that NamesOn is expected to use in this class.
        /// </summary>
        private bool anyTalentOnAir()
        {
            return OnAir("TALENT CENTER") || OnAir("TALENT RIGHT") || OnAir("TALENT LEFT") || OnAir("TALENT 2 NAME") || OnAir("TALENT 3 NAME");
        }

        [Fact]
        public void GuestOn_picks_the_scene_by_its_info_lines()
        {
            // With the last two info lines empty, the plain Guest scene is used; filling them in
            // moves to "Guest 3 Lines".
            Xpr.GuestOn("PAT SMITH", "ATHLETIC DIRECTOR", "STATE U", "", "");
            Assert.True(OnAir("Guest"));
            Xpr.GuestOn("PAT SMITH", "ATHLETIC DIRECTOR", "STATE U", "CLASS OF 1990", "HALL OF FAME");
            Assert.True(OnAir("Guest 3 Lines"));
            Assert.Equal("HALL OF FAME", Tag("Guest 3 Lines", "^INFO 3"));
            Assert.Equal("PAT SMITH", Tag("Guest 3 Lines", "^NAME"));

            Xpr.GuestOff();
            Assert.False(OnAir("Guest") || OnAir("Guest 3 Lines"));
        }
    }
}
