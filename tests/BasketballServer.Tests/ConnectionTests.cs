/*
 * Exercises the connection lifecycle of XPr, starting from the single "test" client the base
 * constructor opens. Open and Close are checked against Globals.LstClientIDs and Xpr.Engine:
 * closing the only client drops the engine, while another client that is still open keeps it. Open
 * is refused, with a reason left in strErr, for a wrong interface version, an extra client when
 * multiple clients are off, a lockout date in the past, or a project file that cannot be loaded.
 * Settings changed here live in static Globals and last only until the next test's Reset.
 */
using System;
using MineRia;
using Xunit;

namespace BasketballServer.Tests
{
    // connect and disconnect a client; the lockout refuses service
    public class ConnectionTests : OnSample
    {
        [Fact]
        public void Open_loads_the_project_and_registers_the_client_Close_releases_the_engine()
        {
            Assert.True(Xpr.IsOpened("test"));
            Assert.True(Xpr.IsProjectActive);
            Assert.Same(Xpr.Engine.GetProject(Globals.ProjectFile), Xpr.Engine.Engine.ActiveProject);

            string strErr = string.Empty;
            // Opening again with an ID that is already connected succeeds but adds no second
            // entry, so the list still holds exactly one ID.
            Assert.True(Xpr.Open(INTF_VERSION, "test", ref strErr));
            Assert.Single(Globals.LstClientIDs);

            Assert.True(Xpr.Close("test"));
            Assert.False(Xpr.IsOpened("test"));
            Assert.Null(Xpr.Engine);
            // A second Close of an ID that is no longer registered returns false rather than
            // throwing.
            Assert.False(Xpr.Close("test"));
        }

        [Fact]
        public void Wrong_version_old_Open_and_a_second_client_are_refused_with_a_message()
        {
            string strErr = string.Empty;
            // A version one below INTF_VERSION is refused, and the overload without a version just
            // below is refused with the same message.
            Assert.False(Xpr.Open(INTF_VERSION - 1, "old client", ref strErr));
            Assert.Contains("mismatched", strErr);

            strErr = string.Empty;
            Assert.False(Xpr.Open("old client", ref strErr));
            Assert.Contains("mismatched", strErr);

            strErr = string.Empty;
            // AllowMultiClients is false after Reset, so a different ID is refused while "test" is
            // open, and the refused ID is not registered.
            Assert.False(Xpr.Open(INTF_VERSION, "second client", ref strErr));
            Assert.Contains("another client", strErr);
            Assert.False(Xpr.IsOpened("second client"));

            // Once multiple clients are allowed the second ID connects, and closing "test" leaves
            // the engine alive for it.
            Globals.AllowMultiClients = true;
            Assert.True(Xpr.Open(INTF_VERSION, "second client", ref strErr));
            Assert.True(Xpr.Close("test"));
            Assert.NotNull(Xpr.Engine);
        }

        [Fact]
        public void Lockout_past_its_date_refuses_service()
        {
            // Closes the base session first, so the Open calls below are the only ones the lockout
            // check sees.
            Xpr.Close("test");
            Globals.EnableLockout = true;
            string strErr = string.Empty;

            Globals.LockoutDate = DateTime.Now.AddDays(1);
            // A lockout date one day ahead still lets the client in; strErr is the assertion
            // message, so a refusal shows its reason.
            Assert.True(Xpr.Open(INTF_VERSION, "test", ref strErr), strErr);
            Xpr.Close("test");

            // A lockout date in the past makes Open fail with "expired" and leaves no client
            // registered.
            Globals.LockoutDate = new DateTime(2013, 03, 31);
            Assert.False(Xpr.Open(INTF_VERSION, "test", ref strErr));
            Assert.Contains("expired", strErr);
            Assert.Empty(Globals.LstClientIDs);
        }

        [Fact]
        public void A_project_that_cannot_be_loaded_refuses_the_connection()
        {
            Xpr.Close("test");
            // Appending ".missing" points ProjectFile at a file that does not exist, and a new XPr
            // instance is then opened against it.
            Globals.ProjectFile = Globals.ProjectFile + ".missing";
            string strErr = string.Empty;
            Assert.False(new XPr().Open(INTF_VERSION, "test", ref strErr));
            Assert.Contains("Unable to load the XPression project", strErr);
            Assert.Empty(Globals.LstClientIDs);
        }
    }
}
