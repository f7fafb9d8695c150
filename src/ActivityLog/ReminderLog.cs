/*
 * Keeps a bounded in-memory list of timestamped reminder messages and shows each message as a
 * popup. LogMessage does the work and AddEntry forwards to it. Each stored entry is a two-element
 * array holding a timestamp and the message; the title is not stored. ShowLog opens a history
 * window filled from that list.
 */
namespace ActivityLog
{
    using Notifications;
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;
    using ReminderHistory;

    public partial class ReminderLog
    {
        private MessageHistoryForm historyForm;
        private int maxEntries;
        private List<string[]> entries;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ReminderLog()
        {
            this.maxEntries = 100;
            this.entries = new List<string[]>();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowLog()
        {
            this.historyForm = new MessageHistoryForm();
            ShowView(this.historyForm);
            // Each call creates and shows a new form before filling it, passing the live list
            // rather than a snapshot.
            historyForm.AddMessages(this.entries);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddEntry(string[] entry)
        {
            // entry[0] becomes the popup title and entry[1] the message, so an array shorter than
            // two throws IndexOutOfRangeException. The stored entry gets a fresh timestamp, not
            // entry[0].
            LogMessage(entry[0], entry[1], true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LogMessage(string title, string message, bool addText)
        {
            if (addText)
            {
                string[] entry = new string[2];
                entry[0] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                entry[1] = message;
                entries.Add(entry);
                // The check runs after Add, so the list never keeps more than maxEntries: adding
                // the 101st entry removes the oldest at index 0 and leaves 100.
                if (GetCount(entries) > maxEntries)                  RemoveEntryAt(entries, 0);
            }
            // The popup is shown even when addText is false; in that case nothing is recorded in
            // the history.
            AppendLog(new ReminderPopup(), title, message);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ShowView(object view)
        {
            ((Control) view).Show();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetCount(object list)
        {
            return ((List<string[]>) list).Count;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RemoveEntryAt(object list, int index)
        {
            ((List<string[]>) list).RemoveAt(index);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AppendLog(object popup, object title, object msg)
        {
            ((ReminderPopup) popup).ShowMessage((string) title, (string) msg, false);
        }
    }
}
