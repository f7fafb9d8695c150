/*
 * Polls on a 10-second timer and raises ScriptTriggered with a script's name when that script's
 * schedule matches the current minute. Start splits each Scripts entry on commas into a job array
 * of the form name, kind, fields, with the kind lowercased. Each tick handles a given clock minute
 * once, using processedMinutes, and then checks every job. A "zs" job fires when the hour and
 * minute equal fields 2 and 3, a "zf" job fires when the minute equals field 2, and a "jg" job
 * fires once field 2 minutes have passed since the last run time kept in field 3. Scripts must be
 * filled before Start is called.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using Qc5SkCLlGEc0m4suKOZ;

namespace ScriptScheduling
{
    public partial class ScriptScheduler : object
    {
        public delegate void ScriptCallback(string name);

        public Timer PollTimer; //任务轮询Timer

        public StatusLogger Logger; //日志模块

        private List<string[]> jobs; //解析后的任务

        private List<long> processedMinutes; //已处理的分钟

        private ScriptCallback scriptTriggered;

        public event ScriptCallback ScriptTriggered
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            add
            {
                // Lock-free subscribe: build the combined list from the value just read and store
                // it only if no other thread has changed the field since; otherwise retry with the
                // newer value.
                ScriptCallback d;
                ScriptCallback d2 = this.scriptTriggered;
                do
                {
                    d = d2;
                    ScriptCallback value2 = (ScriptCallback)Delegate.Combine(d, value);
                    d2 = System.Threading.Interlocked.CompareExchange<ScriptCallback>(ref this.scriptTriggered, value2, d);
                }
                while (d2 != d);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            remove
            {
                // Same compare-and-swap retry loop as add, but removing the handler.
                ScriptCallback d;
                ScriptCallback d2 = this.scriptTriggered;
                do
                {
                    d = d2;
                    ScriptCallback d3 = (ScriptCallback)Delegate.Remove(d, value);
                    d2 = System.Threading.Interlocked.CompareExchange<ScriptCallback>(ref this.scriptTriggered, d3, d);
                }
                while (d2 != d);
            }
        }

        public List<string> Scripts; //脚本scripts 

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Start()
        {
            this.PollTimer.Elapsed += new ElapsedEventHandler(this.OnPollTimerElapsed);
            this.jobs.Clear();
            foreach (string script in this.Scripts)
            {
                // Empty fields are dropped, so ",," does not shift positions; an entry with fewer
                // than two fields throws at array[1].
                string[] array = script.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                array[1] = array[1].ToLower();
                this.jobs.Add(array);
            }
            this.Logger.SEvqJgMiqn("Started, ScriptCount:" + this.Scripts.Count);
            // With 10 000 ms between ticks, each minute sees about six ticks, and processedMinutes
            // lets only the first of them act.
            this.PollTimer.Interval = 10000.0;
            this.PollTimer.Start();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OnPollTimerElapsed(object sender, ElapsedEventArgs e)
        {
            // With no subscriber the tick returns before recording the minute, so a handler
            // attached later in that minute still gets its jobs checked.
            if (this.scriptTriggered == null)
            {
                return;
            }
            // Keys are appended in time order, so dropping the first 50 once there are more than
            // 150 discards the oldest minutes and keeps the list bounded.
            if (this.processedMinutes.Count > 150)
            {
                this.processedMinutes.RemoveRange(0, 50);
            }
            DateTime dateTime = DateTime.Now;
            // The minute key is the local time as digits, so 13:05 ends in 1305 and two ticks in
            // the same minute get equal keys.
            long num = Convert.ToInt64(dateTime.ToString("yyyyMMddHHmm"));
            if (this.processedMinutes.Contains(num))
            {
                return;
            }
            this.processedMinutes.Add(num);
            // These strings are not zero-padded: 9:05 gives "9" and "5", so job fields must be
            // written without leading zeros to match.
            string hour = dateTime.Hour.ToString();
            string minute = dateTime.Minute.ToString();
            for (int j = 0; j < this.jobs.Count; j++)
            {
                string[] array = this.jobs[j];
                if (array[1] == "zs" && hour == array[2] && minute == array[3])
                {
                    this.scriptTriggered(array[0]);
                    this.Logger.SEvqJgMiqn(array[1] + ":" + array[0]);
                }
                if (array[1] == "zf" && minute == array[2])
                {
                    this.scriptTriggered(array[0]);
                    this.Logger.SEvqJgMiqn(array[1] + ":" + array[0]);
                }
                if (array[1] == "jg")
                {
                    // A "jg" job with no last-run field gets a placeholder far in the past, so it
                    // fires on its first tick; storing it back into jobs keeps field 3 for later
                    // ticks.
                    if (array.Length == 3)
                    {
                        array = new string[]
                        {
                            array[0],
                            array[1],
                            array[2],
                            "2001-01-01 01:01:01"
                        };
                        this.jobs[j] = array;
                    }
                    DateTime lastRun = Convert.ToDateTime(array[3]);
                    DateTime nextRun = lastRun.AddMinutes(Convert.ToInt32(array[2]));
                    // Both times are cut to whole minutes. For example, with an interval of 15 and
                    // a last run at 10:00, a tick at 10:15:07 becomes 10:15, which is at least
                    // 10:15, so the job fires and 10:15:00 is stored.
                    nextRun = new DateTime(nextRun.Year, nextRun.Month, nextRun.Day, nextRun.Hour, nextRun.Minute, 0);
                    DateTime t = DateTime.Now;
                    t = new DateTime(t.Year, t.Month, t.Day, t.Hour, t.Minute, 0);
                    if (t >= nextRun)
                    {
                        // array is the same object held in jobs, so this write is what the next
                        // tick reads as the last run.
                        array[3] = t.ToString("yyyy-MM-dd HH:mm:ss");
                        this.scriptTriggered(array[0]);
                        this.Logger.SEvqJgMiqn(array[1] + ":" + array[0]);
                    }
                }
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ScriptScheduler()
        {
            this.Logger = new StatusLogger();
            this.jobs = new List<string[]>();
            this.processedMinutes = new List<long>();
            this.Scripts = new List<string>();
            this.PollTimer = new Timer();
            // Runs after every field has been created, so FijHhQsYOtTsUbYX08w receives a fully
            // initialised instance.
            FijHhQsYOtTsUbYX08w(this);
        }
    }
}
