/*
 * Runs named scripts on a schedule by raising ScriptExecuted with a script's name when its rule
 * matches the clock. Start2 turns each Scripts string into a field array in entries, then starts a
 * ten-second timer. Each tick, if a handler is attached and the minute is new, every entry is
 * checked against its kind: "zs" fires at a given hour and minute each day, "zf" at a given minute
 * each hour, and "jg" every N minutes since its last run. Scripts must be filled before Start2 is
 * called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Timers;
using WBG6vsGAbqXHeSFQeCn;

namespace ScriptScheduler
{
    public class ScriptScheduler2
    {
        public System.Timers.Timer PollTimer;    //定时器
        public ActivityLogger logger;
        /// <summary>
        /// One array per script: [0] is the name raised in ScriptExecuted, [1] the lowercased kind,
        /// then kind-specific numbers; "jg" entries gain a fourth field holding their last run
        /// time.
        /// </summary>
        List<string[]> entries;
        /// <summary>
        /// Minute keys already handled, in yyyyMMddHHmm form.
        /// </summary>
        List<long> recentKeys;
        public event ScriptInvokedHandler ScriptExecuted;
        public delegate void ScriptInvokedHandler(string name);
        public List<string> Scripts;     //脚本集

        //////////////////////启动///////////////////////
        public void Start2()
        {
            this.entries.Clear();
            foreach (string script in this.Scripts)
            {
                // Empty fields are dropped, so "a,,zf,5" parses the same as "a,zf,5"; a string
                // with fewer than two fields makes the next line throw.
                string[] fields = script.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                fields[1] = fields[1].ToLower();
                this.entries.Add(fields);
            }
            this.logger.gamun1HNGO("Started, ScriptCount:" + this.Scripts.Count);
            this.PollTimer.Interval = 10000;
            this.PollTimer.Elapsed += OnTimerElapsed;
            this.PollTimer.Start();
        }

        //////////////////////定时器触发///////////////////////
        void OnTimerElapsed(object sender, ElapsedEventArgs e)
        {
            // With no subscriber the tick returns before recording its minute key, so a handler
            // attached later can still fire in that minute.
            if (this.ScriptExecuted == null)
            {
                return;
            }

            //防止同一分钟重复执行
            if (this.recentKeys.Count > 150)
            {
                // Dropping the oldest 50 keys once past 150 keeps the list bounded; only the
                // current minute's key matters, and it is always among the newest.
                this.recentKeys.RemoveRange(0, 50);
            }
            // One key per wall-clock minute; since the check runs every ten seconds, only the
            // first tick in a minute gets past this point, so each script runs at most once per
            // minute.
            // The clock is read once, so the key and the times compared below name the same minute.
            DateTime now = DateTime.Now;
            long minuteKey = Convert.ToInt64(now.ToString("yyyyMMddHHmm"));
            if (this.recentKeys.Contains(minuteKey))
            {
                return;
            }
            else
            {
                this.recentKeys.Add(minuteKey);
            }

            // Compared as strings without padding, so entries must give "7" and "5" rather than
            // "07" or "05", which never match.
            string hour = now.Hour.ToString();
            string min = now.Minute.ToString();

            for (int i = 0; i < this.entries.Count; i++)
            {
                string[] entry = this.entries[i];

                //每天指定时分
                if (entry[1] == "zs" && hour == entry[2] && min == entry[3])
                {
                    this.ScriptExecuted(entry[0]);
                    this.logger.gamun1HNGO(entry[1] + ":" + entry[0]);
                }

                //每小时指定分钟
                if (entry[1] == "zf" && min == entry[2])
                {
                    this.ScriptExecuted(entry[0]);
                    this.logger.gamun1HNGO(entry[1] + ":" + entry[0]);
                }

                //间隔分钟
                if (entry[1] == "jg")
                {
                    // A "jg" entry without a last run time gets a far-past one, so it fires on its
                    // first checked minute.
                    if (entry.Length == 3)
                    {
                        entry = new string[]
                        {
                            entry[0],
                            entry[1],
                            entry[2],
                            "2001-01-01 01:01:01"
                        };
                        this.entries[i] = entry;
                    }
                    DateTime next = Convert.ToDateTime(entry[3]).AddMinutes(Convert.ToInt32(entry[2]));
                    // Both times are cut to the minute: with interval 15 and last run 10:00:00, it
                    // fires on the first checked minute at or after 10:15.
                    next = new DateTime(next.Year, next.Month, next.Day, next.Hour, next.Minute, 0);
                    DateTime current = now;
                    current = new DateTime(current.Year, current.Month, current.Day, current.Hour, current.Minute, 0);
                    if (current >= next)
                    {
                        // entry is the same array held in entries, so later ticks measure the
                        // interval from this run.
                        entry[3] = current.ToString("yyyy-MM-dd HH:mm:ss");
                        this.ScriptExecuted(entry[0]);
                        this.logger.gamun1HNGO(entry[1] + ":" + entry[0]);
                    }
                }
            }
        }

        //////////////////////构造函数///////////////////////
        public ScriptScheduler2()
        {
            this.logger = new ActivityLogger();
            this.PollTimer = new System.Timers.Timer();
            this.entries = new List<string[]>();
            this.recentKeys = new List<long>();
            this.Scripts = new List<string>();
        }

    }
}
