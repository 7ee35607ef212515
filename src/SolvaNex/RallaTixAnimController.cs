/*
 * Wraps an XPression xpAnimController to play it between an off frame and an on frame, optionally
 * blocking the calling thread until playback reaches the end frame. Play only moves toward a state
 * the animation is not already in, and PlayForced plays the given range from whatever position it
 * is at. WaitFor, IsStateON and IsStateRangeON only read the current position. Each wait polls
 * every 100 ms and gives up after (range / 3) + 1 polls. Only PlayForced catches exceptions,
 * logging them through ErrorLog and returning false.
 */
using System;
using MineRia;
using XPression;
using System.Threading;

namespace SolvaNex
{
    public class RallaTixAnimController
    {
        /// <summary>
        /// The controller every member delegates to; the constructor stores it without checking it.
        /// </summary>
        private xpAnimController m_xpAnim = null;
        

        // ===============================================================================
        // Constructor
        // ===============================================================================
        public RallaTixAnimController(XPression.xpAnimController animController)
        {
            m_xpAnim = animController;
        }

        // ===============================================================================
        // Getter(s)
        // ===============================================================================

        public XPression.xpAnimController Controller
        {
            get
            {
                return m_xpAnim;
            }
        }

        public int Duration
        {
            get { return m_xpAnim.Duration; }
        }

        public int Position
        {
            // The controller's position is truncated to a whole frame.
            get { return (int)m_xpAnim.Position; }
            set { m_xpAnim.Position = value; }
        }

        public void Stop()
        {
            m_xpAnim.Stop();
        }

        public bool PlayForced(bool bOn, bool bWait)
        {
            // Uses frame 0 as off and the controller's Duration as on.
            return this.PlayForced(bOn, 0, m_xpAnim.Duration, bWait);
        }
        public bool PlayForced(bool bOn, int nOffFrame, int nOnFrame, bool bWait)
        {
            try
            {
                if (bOn) 
                {
                    m_xpAnim.PlayRange(nOffFrame, nOnFrame, false);
                    if (bWait)
                    {
                        // The poll cap bounds the wait. For frames 0 to 60 it allows 21 polls,
                        // about 2.1 s, and the method returns true even if playback has not
                        // reached the end.
                        int iLimit = (nOnFrame - nOffFrame) / 3 + 1;
                        // Poll it to detect the end
                        for (int i = 0; m_xpAnim.Position < nOnFrame && i < iLimit; i++)
                        {
                            Thread.Sleep(100);
                        }
                    }
                }
                else
                {
                    // Plays in reverse from the on frame regardless of where the animation
                    // currently is.
                    m_xpAnim.PlayRange(nOnFrame, nOffFrame, false);
                    if (bWait)
                    {
                        int iLimit = (nOnFrame - nOffFrame) / 3 + 1;
                        // Poll it to detect the end
                        for (int i = 0; m_xpAnim.Position > nOffFrame && i < iLimit; i++)
                        {
                            Thread.Sleep(100);
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // Errors are logged, not rethrown, and reported to the caller only through the
                // false result.
                ErrorLog.Log(ErrorLogType.Log, "Unable to forcibly play AnimController '" + m_xpAnim.Name + "'. Reason: " + ex.Message);
            }
            return false;
        }
        public bool PlayForced(bool bOn, int nOnFrame, bool bWait)
        {
            return this.PlayForced(bOn, 0, nOnFrame, bWait);
        }

        /// <summary>
        /// Play Animation from Off to On or On to Off
        /// </summary>
        /// <param name="bOn">True if should play from Off to In, false if should play from On to Out</param>
        /// <param name="bWait">True if should force a wait until play ends, false if it should simply return when the play start</param>
        public bool Play(bool bOn, bool bWait)
        {
            return Play(bOn, 0, m_xpAnim.Duration, bWait);
        }
        public bool Play(bool bOn, int nOffFrame, int nOnFrame, bool bWait)
        {
            // Plays forward only from at or before the off frame; if the animation is already past
            // it, the on request does nothing.
            if (bOn && m_xpAnim.Position <= nOffFrame)
            {
                m_xpAnim.PlayRange(nOffFrame, nOnFrame, false);
                if (bWait)
                {
                    int iLimit = (nOnFrame - nOffFrame) / 3 + 1;
                    // Poll it to detect the end
                    for (int i = 0; m_xpAnim.Position < nOnFrame && i < iLimit; i++)
                    {
                        Thread.Sleep(100);
                    }
                }
                return true;
            }

            if (!bOn && m_xpAnim.Position > nOffFrame)
            {
                // Reverse playback starts from the current position. At position 30 with the on
                // frame at 60, it plays 30 to 0, and the wait cap is 30 / 3 + 1 = 11 polls.
                if (nOnFrame > m_xpAnim.Position)
                {
                    nOnFrame = (int)m_xpAnim.Position;
                }
                m_xpAnim.PlayRange(nOnFrame, nOffFrame, false);
                if (bWait)
                {
                    int iLimit = (nOnFrame - nOffFrame) / 3 + 1;
                    // Poll it to detect the end
                    for (int i = 0; m_xpAnim.Position > nOffFrame && i < iLimit; i++)
                    {
                        Thread.Sleep(100);
                    }
                }
                return true;
            }

            // False means no playback started because the animation is already on the requested
            // side of the off frame.
            return false;
        }
        public bool Play(bool bOn, int nOnFrame, bool bWait)
        {
            return Play(bOn, 0, nOnFrame, bWait);
        }

        public bool IsStateON(int nOnFrame)
        {
            // Exact match only; a position one frame short of the on frame counts as not on.
            return (m_xpAnim.Position == nOnFrame);
        }

        public bool IsStateRangeON(int nOnFrameMin, int nOnFrameMax)
        {
            return (m_xpAnim.Position >= nOnFrameMin && m_xpAnim.Position <= nOnFrameMax);
        }

        /// <summary>
        /// Wait until Anim playback is done
        /// </summary>
        public void WaitFor(bool bOn)
        {
            int i = 0;
            // Always waits toward Duration or frame 0, whatever range was played. A duration of 90
            // allows 31 polls, about 3.1 s.
            int iLimit = (m_xpAnim.Duration / 3) + 1;
            if (bOn)
            {
                while (m_xpAnim.Position < m_xpAnim.Duration)
                {
                    if (i++ >= iLimit) break;
                    Thread.Sleep(100);
                }
            }
            else
            {
                while (m_xpAnim.Position > 0.0)
                {
                    if (i++ >= iLimit) break;
                    Thread.Sleep(100);
                }
            }
        }
    }
}
