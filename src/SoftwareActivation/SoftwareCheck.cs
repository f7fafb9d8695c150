/*
 * Holds process-wide product, company, path and server settings in static fields and works out
 * which service address to use. ApplyConfiguration calls Initialize, which resolves paths from the
 * running application and then lets an encrypted XML file in the install folder override the given
 * values. It finishes by folding an OEM version into the product version. ServiceUrl resolves the
 * address lazily, starting from the first host while a separate thread probes each host in turn
 * and keeps the first one that answers correctly.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using ActivationStatus;
using Web.Http;
using TextCipher;
using Storage;
using Timing;

namespace SoftwareActivation
{
	public partial class SoftwareCheck
	{
		public static string ProductName;

		public static string CompanyName;

		public static string AppProductName;

		public static string AppProductVersion;

		public static string SiteName;

		public static Icon AppIcon;

		public static bool IsLoaded;

		public static string OemPartNumber;

		public static string OemVersion;

		public static string[] ServerHosts;

		public static string SystemSerialNumber;

		public static string InstallPath;

		public static string DataPath;

		private static string serviceUrl;

		public static string ServiceUrl()
		{
			// An empty value means not yet resolved. If ServerHosts is empty, it stays empty, so
			// every call retries resolution and returns "".
			if (serviceUrl == "")
			{
				ResolveServiceUrl();
			}
			return serviceUrl;
		}

		private static void ResolveServiceUrl()
		{
			if (ServerHosts.Length != 0)
			{
				// A usable address is set straight away; the probe thread below may replace it
				// later with the first host that passes the check.
				serviceUrl = "http://" + ServerHosts[0] + "/site_service/";
				Thread thread = new Thread(new ThreadStart(CheckServers));
				thread.Priority = ThreadPriority.Normal;
				// As a foreground thread, the probe keeps the process alive until every host has
				// been tried or one succeeds.
				thread.IsBackground = false;
				thread.Start();
			}
		}

		private static void CheckServers()
		{
			HttpSession options = new HttpSession();
			new StringCipher();
			ActivationInfo result = new ActivationInfo();
			DateTime now = DateTime.Now;
			long ticks = now.Ticks;
			string rnd = ticks.ToString();
			for (int index = 0; index < ServerHosts.Length; index++)
			{
				string baseUrl = "http://" + ServerHosts[index] + "/site_service/";
				// The tick count acts as a nonce that the reply must echo back: with rnd "12345",
				// the body must contain "12345ok" and k53uJmbdhq must equal 1. If no host passes,
				// serviceUrl keeps its earlier value.
				result = options.Get(baseUrl + "soft_service.aspx?cz=check&rnd=" + rnd);
				if (result.k53uJmbdhq == 1 && result.aEXuW0LsOg.IndexOf(rnd + "ok") > -1)
				{
					serviceUrl = baseUrl;
					return;
				}
			}
		}

		public static void ApplyConfiguration(string productName, string code)
		{
			// Takes the fourth character, so "ABCDE" gives "D". A code shorter than four
			// characters throws.
			string serialNumber = code.Substring(3, 1);
			Initialize(productName, serialNumber, AppGlobals.Decoder.Decode("6Zi/5bCU5rOV"), AppGlobals.Decoder.Decode("d3d3LmFzb2Z0LmNu"), new string[]
			{
				AppGlobals.Decoder.Decode("d3d3LmFzb2Z0LmNu"),
				AppGlobals.Decoder.Decode("d3d3LnU2eC5uZXQ=")
			});
		}

		private static void Initialize(string productName, string serialNumber, string companyName, string siteName, string[] hosts)
		{
			// Paths must be resolved first, because the file check below depends on InstallPath. A
			// null argument leaves the current field value unchanged.
			ResolvePaths();
			if (productName != null)
			{
				ProductName = productName;
			}
			if (companyName != null)
			{
				CompanyName = companyName;
			}
			if (siteName != null)
			{
				SiteName = siteName;
			}
			if (serialNumber != null)
			{
				SystemSerialNumber = serialNumber;
			}
			if (hosts != null)
			{
				ServerHosts = hosts;
			}
			if (File.Exists(InstallPath + "Soft_Scob.ix"))
			{
				IsLoaded = true;
				// Values read from this file override the arguments assigned above.
				ParseOemXml(File.ReadAllText(InstallPath + "Soft_Scob.ix", Encoding.UTF8));
			}
			ApplyOemVersion();
		}

		public static void ParseOemXml(string c)
		{
			// The XML is decrypted before parsing. Each child of the xr root that is present
			// overrides one field, and missing children leave their fields as they were.
			string text = new Crypto.CryptoHelper().DecryptWithAlgorithm(c, "OEM_KEY_PLACEHOLDER", "DES");
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.LoadXml(text);
			XmlNode xmlNode = xmlDocument.SelectSingleNode("xr/name");
			if (xmlNode != null)
			{
				ProductName = xmlNode.InnerText;
			}
			XmlNode xmlNode2 = xmlDocument.SelectSingleNode("xr/comp");
			if (xmlNode2 != null)
			{
				CompanyName = xmlNode2.InnerText;
			}
			XmlNode xmlNode3 = xmlDocument.SelectSingleNode("xr/site");
			if (xmlNode3 != null)
			{
				SiteName = xmlNode3.InnerText;
			}
			XmlNode xmlNode4 = xmlDocument.SelectSingleNode("xr/oem_pn");
			if (xmlNode4 != null)
			{
				OemPartNumber = xmlNode4.InnerText;
			}
			XmlNode xmlNode5 = xmlDocument.SelectSingleNode("xr/oem_ver");
			if (xmlNode5 != null)
			{
				OemVersion = xmlNode5.InnerText;
			}
			XmlNode xmlNode6 = xmlDocument.SelectSingleNode("xr/syssn");
			if (xmlNode6 != null)
			{
				SystemSerialNumber = xmlNode6.InnerText;
			}
			XmlNode xmlNode7 = xmlDocument.SelectSingleNode("xr/syssv");
			if (xmlNode7 != null)
			{
				// Empty entries are dropped, so "a,,b" gives two hosts.
				ServerHosts = xmlNode7.InnerText.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
			}
		}

		private static void ResolvePaths()
		{
			AppProductName = Application.ProductName;
			AppProductVersion = Application.ProductVersion;
			InstallPath = Application.StartupPath;
			if (InstallPath.IndexOf("S:\\telraRen.") > -1)
			{
				InstallPath = "S:\\telraRen.SoftRun\\";
			}
			DataPath = PathProvider.GetDefaultPath();
			// Adds a trailing backslash, so "C:\App" becomes "C:\App\". An empty path would make
			// Substring throw.
			if (InstallPath.Substring(InstallPath.Length - 1, 1) != "\\")
			{
				InstallPath = InstallPath + "\\";
			}
			if (DataPath.Substring(DataPath.Length - 1, 1) != "\\")
			{
				DataPath = DataPath + "\\";
			}
			if (File.Exists(InstallPath + "Soft_Scob.ic"))
			{
				AppIcon = new Icon(InstallPath + "Soft_Scob.ic");
			}
		}

		private static void ApplyOemVersion()
		{
			if (OemPartNumber != "")
			{
				AppProductName = OemPartNumber;
			}
			if (OemVersion != "")
			{
				// The two versions are added part by part. For app version "1.2.3" and OEM version
				// "0.1", the OEM build is -1, which Math.Max raises to 0, giving "1.3.3". Any
				// revision part is dropped.
				Version version = new Version(AppProductVersion);
				Version version2 = new Version(OemVersion);
				Version version3 = new Version();
				if (version.Minor >= 0)
				{
					version3 = new Version(version.Major + version2.Major, version.Minor + version2.Minor);
				}
				if (version.Build >= 0)
				{
					version3 = new Version(version.Major + version2.Major, version.Minor + version2.Minor, version.Build + Math.Max(version2.Build, 0));
				}
				AppProductVersion = version3.ToString();
			}
		}

		public SoftwareCheck()
		{
			InitializeInstance(this);
		}

		static SoftwareCheck()
		{
			// Empty strings mark the fields as unset, and both ServiceUrl and ApplyOemVersion test
			// against "".
			ProductName = "";
			CompanyName = "";
			AppProductName = "";
			AppProductVersion = "";
			SiteName = "";
			AppIcon = SystemIcons.Application;
			IsLoaded = false;
			OemPartNumber = "";
			OemVersion = "";
			ServerHosts = new string[0];
			SystemSerialNumber = "";
			InstallPath = "";
			DataPath = "";
			serviceUrl = "";
		}

		static void InitializeInstance(object o) { }
	}
}
