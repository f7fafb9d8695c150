/*
 * Runs a Windows Forms timer that keeps raising a notice window, ticking at a rate that depends on
 * whether an expiry date has passed. The constructor arms the timer. Each tick first adjusts the
 * interval. It then either centres an already open form tagged "ifrmPrev" on the primary screen,
 * or opens a new TrialNoticeForm if no such form is open. The static helpers are thin casts over
 * Timer, Control, Form, Screen and the open form collection.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using TrialNotice;

namespace FormPlacement
{
    internal sealed class WindowCentering
    {
        /// <summary>
        /// This is the Windows Forms timer, so Tick runs on the UI thread that owns the forms being
        /// moved or opened.
        /// </summary>
        private Timer timer;
        private DateTime expiryDate;
        private int shortInterval;
        private int longInterval;
        private int startInterval;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal WindowCentering(DateTime c)
        {
            // All intervals are in milliseconds: 30 seconds once expired, one hour before expiry,
            // and one minute until the first tick.
            shortInterval = 30000;
            longInterval = 3600000;
            startInterval = 60000;
            expiryDate = c;
            timer = new Timer();
            SetTimerInterval(timer, startInterval);
            AddTickHandler(timer, new EventHandler(OnTimerTick));
            SetTimerEnabled(timer, true);
        }

        private void OnTimerTick(object c, EventArgs i)
        {
            bool showNotice = true;

            // Up to and including the expiry moment, the next tick comes an hour later; after it,
            // ticks come every 30 seconds.
            if (!IsAfter(DateTime.Now, expiryDate))
            {
                if (GetTimerInterval(timer) != longInterval)
                {
                    SetTimerInterval(timer, longInterval);
                }
            }
            else if (GetTimerInterval(timer) != shortInterval)
            {
                timer.Interval = shortInterval;
            }

            // The loop stops at the first matching form, so at most one existing form is moved and
            // activated.
            for (int index = 0; index < GetOpenFormCount(GetOpenForms()); index++)
            {
                Form form = (Form)GetOpenFormAt(GetOpenForms(), index);
                if (AreStringsEqual((string)GetControlTag(form), "ifrmPrev"))
                {
                    // This centres the form on the primary screen; with a 1080-pixel-high screen
                    // and a 400-pixel form, Top becomes (1080 - 400) / 2 = 340.
                    SetControlTop(form, (GetScreenBounds(Screen.PrimaryScreen).Height - form.Height) / 2);
                    form.Left = (GetScreenBounds(GetPrimaryScreen()).Width - form.Width) / 2;
                    ActivateForm(form);
                    showNotice = false;
                    break;
                }
            }

            // This is reached only when no open form carries the tag, so an existing tagged form
            // is reused instead of a new notice being added.
            if (showNotice)
            {
                TrialNoticeForm noticeForm = new TrialNoticeForm();
                noticeForm.Show();
                ActivateForm(noticeForm);
            }
        }

        internal static void SetTimerInterval(object c, int i)
        {
            ((Timer)c).Interval = i;
        }

        internal static void AddTickHandler(object c, object i)
        {
            ((Timer)c).Tick += (EventHandler)i;
        }

        internal static void SetTimerEnabled(object c, bool i)
        {
            ((Timer)c).Enabled = i;
        }

        /// <summary>
        /// The comparison is strict, so a time equal to the expiry date still counts as not
        /// expired.
        /// </summary>
        internal static bool IsAfter(DateTime c, DateTime i)
        {
            return c > i;
        }

        internal static int GetTimerInterval(object c)
        {
            return ((Timer)c).Interval;
        }

        internal static object GetOpenForms()
        {
            return Application.OpenForms;
        }

        internal static object GetOpenFormAt(object c, int i)
        {
            return ((FormCollection)c)[i];
        }

        internal static object GetControlTag(object c)
        {
            return ((Control)c).Tag;
        }

        /// <summary>
        /// This compares string values, and two nulls count as equal.
        /// </summary>
        internal static bool AreStringsEqual(object c, object i)
        {
            return (string)c == (string)i;
        }

        internal static Rectangle GetScreenBounds(object c)
        {
            return ((Screen)c).Bounds;
        }

        internal static void SetControlTop(object c, int i)
        {
            ((Control)c).Top = i;
        }

        internal static object GetPrimaryScreen()
        {
            return Screen.PrimaryScreen;
        }

        internal static void ActivateForm(object c)
        {
            ((Form)c).Activate();
        }

        /// <summary>
        /// FormCollection derives from ReadOnlyCollectionBase, which supplies Count.
        /// </summary>
        internal static int GetOpenFormCount(object c)
        {
            return ((ReadOnlyCollectionBase)c).Count;
        }
    }
}
