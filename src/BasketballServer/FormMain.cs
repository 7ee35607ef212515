/*
 * Runs the server window that hosts the remote object. On load it reads preferences, opens a TCP
 * remoting channel on the configured port and publishes one XPr instance under the ObjectUri name
 * as IBasketballRemote. It then starts a one-second timer that redraws the list of client IDs and,
 * when trial shutdown is on, closes the form once the trial duration has passed. Closing stops the
 * timer, closes each listed client on the published object, disconnects that object and
 * unregisters the channel, in that order.
 */
using System;
using System.Collections;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Windows.Forms;

using BasketballRemote;
using MineRia;

namespace BasketballServer
{
    public partial class FormMain : Form
    {
        public const string ObjectUri = "BasketballRemote";

        private TcpChannel m_channel;
        /// <summary>
        /// Set when the form object is constructed, not on Load, so the trial time counts from
        /// construction.
        /// </summary>
        private DateTime m_dtStarted = DateTime.Now;

        public FormMain()
        {
            InitializeComponent();
        }

        private void FormMain_Load(object sender, EventArgs e)
        {
            // Must come first: Globals.Port and the trial settings used below are read from the
            // preferences.
            Globals.ReadPreferences();

            IDictionary props = new Hashtable();
            props["name"] = "BasketballServer";
            props["port"] = Globals.Port;
            // Null sink providers give the channel its default formatter sinks.
            m_channel = new TcpChannel(props, null, null);
            ChannelServices.RegisterChannel(m_channel, false);

            Globals.Xpr = new XPr();
            // Publishes this single instance, so every client call reaches the same XPr object;
            // Globals.Xpr keeps it for teardown on close.
            RemotingServices.Marshal(Globals.Xpr, ObjectUri, typeof(IBasketballRemote));
            ErrorLog.Log("Server listening on port " + Globals.Port.ToString());

            this.LblStatus.Text = "Listening on port " + Globals.Port.ToString() + " (tcp://<host>:" + Globals.Port.ToString() + "/" + ObjectUri + ")";
            if (Globals.EnableTrialShutdown)
                this.LblTrial.Text = "Trial version: the server closes after " + Globals.TrialDuration.ToString() + " seconds.";
            this.timerRefresh.Start();
        }

        private void timerRefresh_Tick(object sender, EventArgs e)
        {
            this.LbxClients.Items.Clear();
            foreach (string strClientID in Globals.LstClientIDs.ToArray())
                this.LbxClients.Items.Add(strClientID);

            // With TrialDuration 600, the first tick at or past 600 seconds after construction
            // closes the form, which raises FormClosing and its teardown.
            if (Globals.EnableTrialShutdown && (DateTime.Now - m_dtStarted).TotalSeconds >= Globals.TrialDuration)
            {
                ErrorLog.Log(ErrorLogType.Warning, "Trial version: the server shuts down after " + Globals.TrialDuration.ToString() + " seconds");
                this.Close();
            }
        }

        private void BtnVerify_Click(object sender, EventArgs e)
        {
            using (FormVerify frm = new FormVerify())
                frm.ShowDialog(this);
        }

        private void FormMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.timerRefresh.Stop();
            if (Globals.Xpr != null)
            {
                // Each client session is closed by its ID while the object is still connected.
                foreach (string strClientID in Globals.LstClientIDs.ToArray())
                    Globals.Xpr.Close(strClientID);
                RemotingServices.Disconnect(Globals.Xpr);
                Globals.Xpr = null;
            }
            if (m_channel != null)
            {
                ChannelServices.UnregisterChannel(m_channel);
                m_channel = null;
            }
            ErrorLog.Log("Server closed");
        }
    }
}
