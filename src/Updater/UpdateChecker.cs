/*
 * A Windows Forms timer drives repeated licence and update checks. Each tick lengthens the timer
 * interval and starts two foreground threads that post to a remote service. The binding check
 * sends a DES-encrypted XML record of account, product, serial and stored status. When the reply's
 * machine code fails to match the local system information, it saves an empty value and shows a
 * key-entry dialog. The update check sends an encrypted token and the stored result, and resets
 * the update schedule when the reply says it is due. Both threads read the shared userToken, and
 * the binding check may replace it.
 */
using System;
using System.Xml;
using System.Text;
using System.Web;
using System.Linq;
using System.Threading;
using System.Resources;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using P8MONq2t9FtepjvCLN2;
using xJGJfMctwkxyGrwD7Zw;
using fC1PZhIjoQW50rSm0HF;
using Timing;
using Security;
using Text2;
using Codec;
using HtmlTools;
using ARFINRGB01pBsyIPaR7;
using SoftwareActivation;
using UQb8MUwPCvBfGRWoCY4;
using drYB8GwdIcwDbLpx6TO;
using HttpResponses;
using NoTNOV2FQCWdgUB01NW;

namespace Updater
{
    internal class UpdateChecker
    {
        /// <summary>
        /// Serial token sent by both checks. GetAccountId derives the account id from it, and
        /// CheckSerialBinding overwrites it when the server returns a different token.
        /// </summary>
        internal String userToken;
        /// <summary>
        /// Timer whose interval OnTimerTick stretches on each of its first six ticks.
        /// </summary>
        private System.Windows.Forms.Timer checkTimer;
        /// <summary>
        /// tickCount counts ticks and chooses the next interval.
        /// </summary>
        private int checkCount = 0, tickCount = 0;

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnTimerTick(Object sender, EventArgs e)
        {
            // Each tick sets the wait before the next one. After the first tick the gap is 2
            // minutes, then 5, 10 and 14 minutes, then 1 hour. From the sixth tick on it stays at
            // 7,200,000 ms (2 hours), because higher counts match no branch.
            tickCount++;
            if (tickCount == 1)
                SetTimerInterval(checkTimer, 120000);
            else if (tickCount == 2)
                SetTimerInterval(checkTimer, 300000);
            else if (tickCount == 3)
                SetTimerInterval(checkTimer, 600000);
            else if (tickCount == 4)
                SetTimerInterval(checkTimer, 840000);
            else if (tickCount == 5)
                SetTimerInterval(checkTimer, 3600000);
            else if (tickCount == 6)
                SetTimerInterval(checkTimer, 7200000);

            // The binding check runs on every tick, including the first.
            Thread bindingThread = new Thread(new ThreadStart(CheckSerialBinding))
            {
                Priority = ThreadPriority.Normal,
            };
            // A foreground thread keeps the process alive until the check finishes.
            SetThreadBackground(bindingThread, false);
            StartThread(bindingThread);
            // tickCount was already incremented above, so this branch runs on every tick and an
            // update check goes with each binding check.
            if (tickCount >= 1)
            {
                Thread updateThread = new Thread(new ThreadStart(CheckForUpdate));
                SetThreadPriority(updateThread, ThreadPriority.Normal);
                updateThread.IsBackground = false;
                StartThread(updateThread);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckForUpdate()
        {
            HttpTextClient client = new HttpTextClient((Encoding)GetUtf8Encoding());
            // The endpoint address is decoded at run time through AppGlobals.Decoder.
            String url = (String)DecryptValue(AppGlobals.Decoder,
                "RAQ2PqU2SZQzlqHCgtHry/CU/V" +
                "oP+sGUpShQhAzaUfUMolwTyBhkr" +
                "vqop0Sc/ivvWzOGLtRtQ38HQq2U" +
                "fJBbdlCw==");
            HttpResult stored = (HttpResult)GetStoredUpdate(AppState.Settings);
            // The plaintext is "token|message|code"; for example, token "T", message "ok" and code
            // 1 give "T|ok|1" before encryption.
            String encrypted = new PayloadEncryptor((Encoding)GetUtf8Encoding()).Encrypt(String.Concat(new String[] { userToken, "|", stored.Message, "|", stored.Code.ToString() }));
            // The form field carries "P4|PRODUCT|version|ciphertext" with the product name
            // upper-cased. EscapeDataString percent-encodes the '|' separators and any '+', '/' or
            // '=' in the ciphertext.
            String postData = String.Concat("str=", Uri.EscapeDataString((String)ConcatStrings(new String[] { "P4|", ((String)GetProductName()).ToUpper(), "|", GetProductVersion().ToString(), "|", encrypted })));
            HttpResult response = (HttpResult)PostRequest(client, url, postData);
            // Any reply code other than 1 ends the check silently.
            if (response.Code != 1)
                return;
            UpdateSchedule schedule = new UpdateSchedule(response.Message);
            if (IsDueForCheck(schedule))
                ResetSchedule(schedule);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckSerialBinding()
        {
            HttpResult result = new HttpResult();
            HttpResult stored = (HttpResult)GetStoredUpdate(AppState.Settings);
            // The status here is "code|message", the reverse of the order CheckForUpdate encrypts.
            String status = (String)JoinThree(stored.Code.ToString(), "|", stored.Message);
            String payload = BuildBindingPayload(GetAccountId(), (String)GetProductName(), userToken, status);
            String postData = String.Concat("cz=snbindcheck&ec=", (String)UrlEncode(payload));
            // CombineUrl is plain concatenation and adds no separator, so the host string supplies
            // any trailing slash.
            HttpResult response = (HttpResult)PostRequest(new HttpTextClient((Encoding)GetUtf8Encoding()), CombineUrl(GetServerHost(), "soft_update.aspx"), postData);
            if (response.Code != 1)
                return;

            EventLogger logger = AppGlobals.Logger;
            // Records a "_SnCheck" entry with a "yyyy-MM-dd HH:mm:ss" timestamp once the server
            // has answered with code 1.
            LogEvent(logger, GetProductName(), "_SnCheck", GetNow().ToString("yyyy-MM-dd HH:mm:ss"));
            // IsNotEqual(message, "") is false only for an empty message, so an empty reply ends
            // the check here.
            if (!IsNotEqual(response.Message, ""))
                return;

            UpdateSchedule schedule = new UpdateSchedule(response.Message);
            // A due schedule is reset, and the rest of the parsing is skipped.
            if (schedule.IsDue())
            {
                result.Code = 1;
                ResetSchedule(schedule);
                return;
            }

            // The reply is split on '|' and fields 0, 2 and 3 are read. For example, "1|x|M1|TOK"
            // gives code 1, machine code "M1" and token "TOK". A reply with fewer than four fields
            // throws IndexOutOfRangeException on this worker thread. A non-numeric first field
            // throws FormatException.
            String[] parts = (String[])SplitString(response.Message, GetChars("|"));
            result.Code = ParseInt(parts[0]);
            String machineCode = parts[2];
            String newToken = parts[3];
            // A changed token is saved through the store, set on Settings and kept in this
            // instance, so later requests send it.
            if (IsNotEqual(newToken, userToken))
            {
                SaveSetting(AppState.Settings, newToken);
                AppState.Settings.Token = newToken;
                userToken = newToken;
            }

            SystemInfoReader reader = new SystemInfoReader();
            String localInfo = (String)ReadSystemInfo(reader);
            // Matching machine information ends the check; only a mismatch reaches the dialog.
            if (reader.Matches(machineCode, localInfo))
                return;

            KeyEntryForm keyForm = new KeyEntryForm();
            String message = "";
            // Upper-casing makes the "KEY" comparison ignore case; this picks which of the two
            // decoded messages the dialog shows.
            if (IsEqual(UpperCaseValue(AppState.Settings.GetLicenseMode()), "KEY"))
            {
                message = (String)DecryptValue(AppGlobals.Decoder,
                    "RCAwZwkVwo9IzAGVizEUsSOjkkS7b523iGZn1ODwWVhx0atg3gAaBL+o8EdCOtagzaCcYQKHDKGKXdkgX608zb5pIZ27EFqX8M6UYLv6L8E0rnH/AILOBP0mM6PjHSKPmNfVetb+uopOc=");
            }
            else
            {
                message = (String)DecryptValue(AppGlobals.Decoder,
                    "3C+5IK9Ox/JGWy3XJo/nX5WAj2E" +
                    "3O1aM2aW81N+o15Xhlqhi6suZW4" +
                    "kNRtf2gsaijZzofREcZfZRNdNuj" +
                    "oiazOiAoPPaXiGARaH1K0wXYS+V" +
                    "5zpp2t2EQIb1FOoGbi9XkWoZckT" +
                    "QDx8X8=");
            }
            // An empty value is saved before the dialog appears.
            SaveSetting(AppState.Settings, "");
            keyForm.SetMessage(message);
            // ShowDialog blocks this worker thread until the form closes; its result is not used.
            ShowKeyEntryForm(keyForm);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string BuildBindingPayload(String accountId, String productName, String serialNumber, String status)
        {
            // The key and the "des" algorithm name go unchanged to DesCrypto.Encrypt; the
            // receiving side needs the same key to read the payload.
            String key = "YOUR_DES_KEY";
            // Names longer than 15 characters are passed through HtmlHelper.Truncate with a limit
            // of 15.
            if (GetLength(productName) > 15)
                productName = (String)TruncateString(productName, 15);

            XmlDocument document = new XmlDocument();
            XmlDeclaration declaration = (XmlDeclaration)CreateDeclaration(document, "1.0", "UTF-8", null);
            AppendNode(document, declaration);
            // The root element is created with an empty prefix and an empty namespace URI.
            XmlElement root = (XmlElement)CreateNamespacedElement(document, "", "root", "");
            AppendNode(document, root);
            // Children go in the order acid, pn, sn, snst, giving
            // <root><acid/><pn/><sn/><snst/></root> filled with text. InnerText escapes markup
            // characters in the values.
            XmlElement accountElement = (XmlElement)CreateSimpleElement(document, "acid");
            SetNodeText(accountElement, accountId);
            root.AppendChild(accountElement);
            XmlElement productElement = document.CreateElement("pn");
            SetNodeText(productElement, productName);
            root.AppendChild(productElement);
            XmlElement serialElement = document.CreateElement("sn");
            SetNodeText(serialElement, serialNumber);
            AppendNode(root, serialElement);
            XmlElement statusElement = (XmlElement)CreateSimpleElement(document, "snst");
            SetNodeText(statusElement, status);
            AppendNode(root, statusElement);
            // OuterXml includes the declaration, so the encrypted text starts with the XML header.
            return (String)EncryptPayload(GetOuterXml(document), key, "des");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private String GetAccountId()
        {
            String accountId = "";
            // Only a token that splits on '-' into exactly ten parts yields an id, the third part.
            // "a-b-c-d-e-f-g-h-i-j" gives "c"; any other shape gives "". A null token throws in
            // the Split call.
            String[] parts = (String[])SplitString(userToken, GetChars("-"));
            if (parts.Length == 10)
                accountId = parts[2];
            return accountId;
        }

        /// <summary>
        /// These wrappers cast their Object arguments and forward to one framework or helper call;
        /// a wrong argument type throws InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static void SetTimerEnabled(Object c, bool i){((System.Windows.Forms.Timer)c).Enabled = i;}
        [MethodImpl(MethodImplOptions.NoInlining)] internal static void SetTimerInterval(Object c, int i){((System.Windows.Forms.Timer)c).Interval = i;}
        [MethodImpl(MethodImplOptions.NoInlining)] internal static void SetThreadBackground(Object c, bool i){((Thread)c).IsBackground = i;}
        [MethodImpl(MethodImplOptions.NoInlining)] internal static void StartThread(Object c){((Thread)c).Start();}
        [MethodImpl(MethodImplOptions.NoInlining)] internal static void SetThreadPriority(Object c, ThreadPriority i){((Thread)c).Priority = i;}
        [MethodImpl(MethodImplOptions.NoInlining)] internal static Object GetUtf8Encoding(){return Encoding.UTF8;}
        [MethodImpl(MethodImplOptions.NoInlining)] internal static Object DecryptValue(Object c, Object i){return ((TextDecoder)c).Decode((String)i);}
        [MethodImpl(MethodImplOptions.NoInlining)] internal static Object GetStoredUpdate(Object c){return ((SettingsStore)c).GetStoredResult();}
        [MethodImpl(MethodImplOptions.NoInlining)] internal static Object GetProductName(){return Application.ProductName;}
        [MethodImpl(MethodImplOptions.NoInlining)] internal static Object GetProductVersion(){return Application.ProductVersion;}
        [MethodImpl(MethodImplOptions.NoInlining)] internal static Object ConcatStrings(Object c){return String.Concat((String[])c);}
        [MethodImpl(MethodImplOptions.NoInlining)] internal static Object PostRequest(Object c, Object i, Object s){return ((HttpTextClient)c).Post((String)i, (String)s);}
        [MethodImpl(MethodImplOptions.NoInlining)] internal static bool IsDueForCheck(Object c){return ((UpdateSchedule)c).IsDue();}
        [MethodImpl(MethodImplOptions.NoInlining)] internal static void ResetSchedule(Object c){((UpdateSchedule)c).Reset();}
        [MethodImpl(MethodImplOptions.NoInlining)] internal static Object JoinThree(Object c, Object i, Object s){return String.Concat((String)c, (String)i, (String)s);}
        [MethodImpl(MethodImplOptions.NoInlining)] internal static Object UrlEncode(Object c){return Uri.EscapeDataString((String)c);}
        [MethodImpl(MethodImplOptions.NoInlining)] internal static Object GetServerHost(){return SoftwareCheck.ServiceUrl();}
        [MethodImpl(MethodImplOptions.NoInlining)] internal static Object CombineUrl(Object c, Object i){return String.Concat((String)c, (String)i);}
        [MethodImpl(MethodImplOptions.NoInlining)] internal static DateTime GetNow(){return DateTime.Now;}
        [MethodImpl(MethodImplOptions.NoInlining)] internal static void LogEvent(Object c, Object i, Object s, Object text){((EventLogger)c).Write((String)i, (String)s, (String)text);}
        /// <summary>
        /// String == and != compare contents ordinally, and two nulls count as equal.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static bool IsNotEqual(Object c, Object i){return (String)c != (String)i;}
        [MethodImpl(MethodImplOptions.NoInlining)] internal static Object GetChars(Object c){return ((String)c).ToCharArray();}
        [MethodImpl(MethodImplOptions.NoInlining)] internal static Object SplitString(Object c, Object i){return ((String)c).Split((Char[])i);}
        /// <summary>
        /// Convert.ToInt32 returns 0 for a null string and throws for text that is not an integer.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static int ParseInt(Object c){return Convert.ToInt32((String)c);}
        [MethodImpl(MethodImplOptions.NoInlining)] internal static void SaveSetting(Object c, Object i){((SettingsStore)c).SaveValue((String)i);}
        [MethodImpl(MethodImplOptions.NoInlining)] internal static Object ReadSystemInfo(Object c){return ((SystemInfoReader)c).Read();}
        [MethodImpl(MethodImplOptions.NoInlining)] internal static Object UpperCaseValue(Object c){return ((String)c).ToUpper();}
        [MethodImpl(MethodImplOptions.NoInlining)] internal static bool IsEqual(Object c, Object i){return (String)c == (String)i;}
        [MethodImpl(MethodImplOptions.NoInlining)] internal static DialogResult ShowKeyEntryForm(Object c){return ((Form)c).ShowDialog();}
        [MethodImpl(MethodImplOptions.NoInlining)] internal static int GetLength(Object c){return ((String)c).Length;}
        [MethodImpl(MethodImplOptions.NoInlining)] internal static Object TruncateString(Object c, int i){return HtmlHelper.Truncate((String)c, i);}
        /// <summary>
        /// A null standalone value leaves the standalone attribute out of the declaration.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static Object CreateDeclaration(Object c, Object i, Object s, Object standalone){return ((XmlDocument)c).CreateXmlDeclaration((String)i, (String)s, (String)standalone);}
        [MethodImpl(MethodImplOptions.NoInlining)] internal static Object AppendNode(Object c, Object i){return ((XmlNode)c).AppendChild((XmlNode)i);}
        /// <summary>
        /// The arguments are prefix, local name and namespace URI, in that order.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)] internal static Object CreateNamespacedElement(Object c, Object i, Object s, Object namespaceUri){return ((XmlDocument)c).CreateElement((String)i, (String)s, (String)namespaceUri);}
        [MethodImpl(MethodImplOptions.NoInlining)] internal static Object CreateSimpleElement(Object c, Object i){return ((XmlDocument)c).CreateElement((String)i);}
        [MethodImpl(MethodImplOptions.NoInlining)] internal static void SetNodeText(Object c, Object i){((XmlNode)c).InnerText = (String)i;}
        [MethodImpl(MethodImplOptions.NoInlining)] internal static Object GetOuterXml(Object c){return ((XmlNode)c).OuterXml;}
        [MethodImpl(MethodImplOptions.NoInlining)] internal static Object EncryptPayload(Object c, Object i, Object s){return DesCrypto.Encrypt((String)c, (String)i, (String)s);}
    }
}
