/*
 * Works out whether the application runs under a registered key or a trial, and for how long. The
 * constructor calls GetLicenseInfo, which reads the stored key and trial fields from the
 * ConfigStore at PathHelper.M8anrdbUAV under the product name. It checks the key through
 * ActivationService, or falls back to trial bookkeeping that may rewrite those fields. It also
 * sets ExpiryDate and caches the result. The key-segment methods read LicenseKey as GetLicenseInfo
 * left it, and the static helpers wrap single library calls.
 */
using System;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using ActivationStatus;
using ActivationServices;
using BrowserLauncherApp;
using StartupApp;
using Settings;
using TextCipher;

namespace Licensing
{
    public sealed partial class LicenseManager
    {
        /// <summary>
        /// Created only when GetLicenseInfo reports k53uJmbdhq == 1 during construction; otherwise
        /// it stays null.
        /// </summary>
        private LicenseStore licenseStore;

        /// <summary>
        /// 上次注册的Code
        /// </summary>
        internal string LicenseKey;
        /// <summary>
        /// Defaults to ten years from construction. On the trial path, GetLicenseInfo moves it to
        /// the trial start plus StartupFlags.zubWRf1wPm days; on the registered path it keeps that
        /// default.
        /// </summary>
        internal DateTime ExpiryDate;

        /// <summary>
        /// Holds the first GetLicenseInfo result. Later calls return this same object without
        /// reading the store again, so a key saved afterwards is seen only by a new instance.
        /// </summary>
        private ActivationInfo cachedInfo;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal LicenseManager()
        {
            LicenseKey = "";
            // The ten-year default is set before GetLicenseInfo runs, so the registered path,
            // which returns early, keeps it.
            DateTime Time = GetCurrentTime();
            ExpiryDate = Time.AddYears(10);
            MrbtcNHE3hYkJbyR0EW(this);
            // GetLicenseInfo also fills LicenseKey from the store, and it may clear that key, so
            // the LicenseStore below gets the checked key.
            if (GetLicenseInfo().k53uJmbdhq != 1)
            {
                return;
            }
            licenseStore = new LicenseStore(LicenseKey);
        }

        /// <summary>
        /// 保存注册码
        /// </summary>
        /// <param name="c">注册码</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void SaveLicenseKey(string c)
        {
            // Writes the key under "_Sn", the same field GetLicenseInfo reads, but leaves
            // cachedInfo untouched.
            WriteRegistryValue(PathHelper.M8anrdbUAV, GetProductName(), "_Sn", c);
        }

        /// <summary>
        /// 验证当前注册码
        /// </summary>
        /// <returns>结果</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ActivationInfo GetLicenseInfo()
        {
            if (cachedInfo != null)
            {
                return cachedInfo;
            }
            ConfigStore oRegK = PathHelper.M8anrdbUAV;
            ActivationInfo i = new ActivationInfo();
            // A stored key is tried first; the trial fields are consulted only when no valid key
            // remains.
            LicenseKey = (string)ReadRegistryValue(oRegK, GetProductName(), "_Sn");

            // A nonzero zubWRf1wPm gives a label with that day count; the expiry text is appended
            // later on trial paths.
            if (StartupFlags.zubWRf1wPm != 0)
            {
                i.aEXuW0LsOg = (string)ConcatText((object)StartupFlags.zubWRf1wPm, "天试用版");
            }
            else
            {
                i.aEXuW0LsOg = "试用版.";
            }

            if (LicenseKey != "")
            {
                ActivationInfo h = (ActivationInfo)ParseLicense(new ActivationService(LicenseKey));
                if (h.k53uJmbdhq == 1)
                {
                    i.k53uJmbdhq = 1;
                    i.aEXuW0LsOg = h.aEXuW0LsOg;
                }
                else
                {
                    // A key that fails the check is blanked both in memory and in the store, so
                    // the trial logic below runs and later starts do not retry it.
                    LicenseKey = "";
                    WriteRegistryValue(oRegK, GetProductName(), "_Sn", "");
                }
            }

            // Only a key that passed the check is still non-empty here, so the registered result
            // is cached and the trial fields are neither read nor written.
            if (!AreEqual(LicenseKey, ""))
            {
                cachedInfo = i;
                return i;
            }

            // 0 keeps the stored trial start, 1 means none was stored, and -1 means the stored
            // pair is inconsistent or dated in the future; both nonzero values rewrite the pair
            // below.
            int 临时 = 0;
            string c = oRegK.ReadString((string)GetProductName(), "_SnPvc");
            string v1 = (string)ReadRegistryValue(oRegK, GetProductName(), "_SnPvd");

            if (AreEqual(c, ""))
            {
                //首次试用
                临时 = 1;
            }
            else if (!AreEqual(DecodeValue(v1), c))
            {
                // "_SnPvc" must equal DecodeValue of the "_SnPvd" text, the same way the pair is
                // written below; any mismatch counts as failed.
                临时 = -1;
            }
            else
            {
                DateTime dt = ParseDate(v1);
                // A stored start later than now also counts as failed.
                if (!IsOnOrBefore(dt, GetCurrentTime()))
                {
                    临时 = -1;
                }
                else if (StartupFlags.zubWRf1wPm == 0)
                {
                    ExpiryDate = dt.AddYears(10);
                }
                else
                {
                    // Example: with zubWRf1wPm = 30 and a start 20 days ago, expiry falls 10 days
                    // ahead and the date is appended; with a start 40 days ago it falls 10 days
                    // back and the expired suffix is used.
                    ExpiryDate = dt.AddDays(StartupFlags.zubWRf1wPm);
                    if (IsAfter(ExpiryDate, GetCurrentTime()))
                    {
                        i.aEXuW0LsOg = (string)ConcatThree(i.aEXuW0LsOg, ".到期时间", ExpiryDate.ToString("yyyy-MM-dd"));
                    }
                    else
                    {
                        i.aEXuW0LsOg = (string)ConcatTwo(i.aEXuW0LsOg, ".已过期");
                    }
                }
            }

            if (临时 != 0)
            {
                DateTime Time = DateTime.Now;
                if (临时 == -1)
                {
                    //校验失败, 试用开始时间设为已到期
                    DateTime sDateTime = Time.AddDays(0 - StartupFlags.zubWRf1wPm);
                    // Example: with zubWRf1wPm = 30, the start becomes now minus 30 days minus 3
                    // minutes. Expiry is then 3 minutes in the past, so the next start reads the
                    // trial as already ended.
                    Time = sDateTime.AddMinutes(-3d);
                }
                // Minute precision is what ParseDate reads back on the next run, and the same text
                // feeds both fields so the consistency check above passes.
                string v = Time.ToString("yyyy-MM-dd HH:mm");
                string code = (string)DecodeValue(v);
                WriteRegistryValue(oRegK, Application.ProductName, "_SnPvc", code);
                WriteRegistryValue(oRegK, Application.ProductName, "_SnPvd", v);

                // A zero day count means no trial limit, so the expiry is put ten years out.
                if (StartupFlags.zubWRf1wPm == 0)
                {
                    ExpiryDate = Time.AddYears(10);
                    i.aEXuW0LsOg = i.aEXuW0LsOg ?? "";
                }
                else
                {
                    ExpiryDate = Time.AddDays(StartupFlags.zubWRf1wPm);
                    i.aEXuW0LsOg = (string)ConcatThree(i.aEXuW0LsOg, ".到期时间", ExpiryDate.ToString("yyyy-MM-dd"));
                }
            }

            cachedInfo = i;
            return i;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal int ParseKeyValue()
        {
            // Returns 0 when there is no key or the key does not have exactly 10 '-' separated
            // parts. Otherwise part 5 goes to Convert.ToInt32, which throws on non-numeric text.
            int r = 0;
            if (AreEqual(LicenseKey, ""))
            {
                return r;
            }
            string[] s = (string[])SplitText(LicenseKey, "-".ToCharArray());
            string segment = "";
            if (s.Length == 10)
            {
                segment = s[5];
            }
            if (IsNotEqual(segment, ""))
            {
                r = ParseInt(segment);
            }
            return r;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal string GetKeySegment()
        {
            // Returns "" unless the key splits into exactly 10 parts, in which case part 3 is
            // returned as is.
            string r = "";
            if (AreEqual(LicenseKey, ""))
            {
                return r;
            }
            string[] s = (string[])SplitText(LicenseKey, "-".ToCharArray());
            if (s.Length == 10)
            {
                r = s[3];
            }
            return r;
        }

        /// <summary>
        /// 检查授权
        /// </summary>
        /// <param name="ProductName">产品名称</param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal bool IsKeyAuthorized(string ProductName)
        {
            // No key, a key without exactly 10 parts, or an empty part 5 all return true, so only
            // a key with a non-empty list can refuse a product.
            if (AreEqual(LicenseKey, ""))
            {
                return true;
            }
            string set = "";
            string[] s = (string[])SplitText(LicenseKey, ToCharBuffer("-"));

            if (s.Length == 10)
            {
                // Part 5 is URL-unescaped here into a comma-separated list of product names, while
                // ParseKeyValue reads the same part as an integer.
                set = (string)UnescapeText(s[5]);
            }

            if (AreEqual(set, ""))
            {
                return true;
            }
            // Empty entries are dropped. Matching uppercases both sides with the current culture,
            // so "app" matches "APP".
            string[] r = (string[])SplitWithOptions(set, ",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < r.Length; i++)
            {
                if (AreEqual(ToUpperText(ProductName), r[i].ToUpper())) return true;
            }
            return false;
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static DateTime GetCurrentTime()
        {
            // Every time comparison and default expiry in this class uses local time from here.
            return DateTime.Now;
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsEnabled()
        {
            return true;
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsDisabled()
        {
            return false;
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetProductName()
        {
            // Scopes every "_Sn…" field in the store to this product.
            return Application.ProductName;
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteRegistryValue(object c, object i, object s, object @as)
        {
            ((ConfigStore)c).WriteString((string)i, (string)s, (string)@as);
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ReadRegistryValue(object c, object i, object s)
        {
            return ((ConfigStore)c).ReadString((string)i, (string)s);
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ConcatText(object c, object i)
        {
            return string.Concat(c, i);
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ParseLicense(object c)
        {
            return ((ActivationService)c).pn22OyHMaY();
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool AreEqual(object c, object i)
        {
            // Ordinal comparison through string ==; null equals only null, not "".
            return (string)c == (string)i;
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object DecodeValue(object c)
        {
            return TextCodec.cAbumOQkTe((string)c);
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static DateTime ParseDate(object c)
        {
            // Convert.ToDateTime parses with the current culture; it reads back the "yyyy-MM-dd
            // HH:mm" text written by GetLicenseInfo and throws on text it cannot parse.
            return Convert.ToDateTime((string)c);
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsOnOrBefore(DateTime c, DateTime i)
        {
            // Inclusive, so a trial start equal to now is still accepted.
            return c <= i;
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsAfter(DateTime c, DateTime i)
        {
            // Strict, so an expiry exactly equal to now counts as expired.
            return c > i;
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ConcatThree(object c, object i, object s)
        {
            return string.Concat((string)c, (string)i, (string)s);
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ConcatTwo(object c, object i)
        {
            return string.Concat((string)c, (string)i);
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object SplitText(object c, object i)
        {
            // Keeps empty parts, so "a--b" gives three parts, which matters for the 10-part
            // checks.
            return ((string)c).Split((char[])i);
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsNotEqual(object c, object i)
        {
            return (string)c != (string)i;
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int ParseInt(object c)
        {
            return Convert.ToInt32((string)c);
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ToCharBuffer(object c)
        {
            return ((string)c).ToCharArray();
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object UnescapeText(object c)
        {
            // Turns %XX escapes back into characters, for example "%2C" into ",".
            return Uri.UnescapeDataString((string)c);
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object SplitWithOptions(object c, object i, StringSplitOptions s)
        {
            return ((string)c).Split((char[])i, s);
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ToUpperText(object c)
        {
            return ((string)c).ToUpper();
        }

        static void MrbtcNHE3hYkJbyR0EW(object o) { }
    }
}
