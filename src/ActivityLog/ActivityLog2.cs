namespace ActivityLog
{
    using Notifications;
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;
    using ReminderHistory;

    public partial class ActivityLog2
    {
        private MessageHistoryForm historyForm;
        private int maxEntries;
        private List<string[]> entries;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ActivityLog2()
        {
            // The cap must be set before anything is logged; with 100, adding entry 101 drops the
            // oldest.
            this.maxEntries = 100;
            this.entries = new List<string[]>();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ShowLog()
        {
            this.historyForm = new MessageHistoryForm();
            ShowView(this.historyForm);
            // The window is shown first and then filled, so it receives a snapshot of the entries
            // at this moment.
            historyForm.AddMessages(this.entries);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddEntry(string[] mode)
        {
            // Expects at least two items: item 0 is passed on to the writer and item 1 is the
            // message text.
            LogMessage(mode[0], mode[1], true);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LogMessage(string cnt, string ms, bool addText)
        {
            // When addText is false, the message is written out but not kept in the on-screen
            // history.
            if (addText)
            {
                string[] mode = new string[2];
                mode[0] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                mode[1] = ms;
                entries.Add(mode);
                // Only one entry is removed per call; this keeps the count at maxEntries only
                // because each call adds exactly one entry.
                if (GetCount(entries) > maxEntries)                  RemoveEntryAt(entries, 0);
            }
            AppendLog(new ReminderPopup(), cnt, ms);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ShowView(object this_param)
        {
            ((Control) this_param).Show();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetCount(object this_param)
        {
            return ((List<string[]>) this_param).Count;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void RemoveEntryAt(object this_param, int index)
        {
            ((List<string[]>) this_param).RemoveAt(index);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AppendLog(object this_param, object result, object msg)
        {
            ((ReminderPopup) this_param).ShowMessage((string) result, (string) msg, false);
        }
    }
}
