using System;
using System.Diagnostics;
using System.IO;
using System.Net;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace ItemDownloader.Tests
{
    // Starts the stand-in web server (stubs/shopsite/server.py) once per test process and routes
    // every WebRequest through it; its certificate is accepted in this process.
    public sealed class ShopSite
    {
        static readonly object gate = new object();
        static ShopSite instance;

        public int Port { get; private set; }
        public string StateDir { get; private set; }
        Process process;

        public static ShopSite Start()
        {
            lock (gate)
            {
                if (instance == null) instance = new ShopSite();
                return instance;
            }
        }

        ShopSite()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "stubs", "shopsite", "server.py")))
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar)) ?? throw new FileNotFoundException("stubs/shopsite/server.py");
            StateDir = Path.Combine(Path.GetTempPath(), "shopsite-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(StateDir);
            process = Process.Start(new ProcessStartInfo("python3",
                "\"" + Path.Combine(root, "stubs", "shopsite", "server.py") + "\" --port 0 --exit-with-stdin --state \"" + StateDir + "\"")
            { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardInput = true });
            // The test host may be ended without ProcessExit; the server then stops when its stdin closes.
            AppDomain.CurrentDomain.ProcessExit += delegate { try { process.Kill(); } catch { } };
            string line = process.StandardOutput.ReadLine() ?? "";
            if (!line.StartsWith("PORT ")) throw new InvalidOperationException("shopsite did not start: " + line);
            Port = int.Parse(line.Substring(5));
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", Port);
            ServicePointManager.ServerCertificateValidationCallback = delegate { return true; };
            // Mono's browser engine (none here, so its null one) turns every browser off when any
            // one is disposed, so a page the program opens fails if a finalizer disposes an earlier
            // window's browser meanwhile. A never-disposed entry keeps the engine on.
            Type engine = Type.GetType("Mono.NullBrowser.Base, Mono.WebBrowser, Version=4.0.0.0, Culture=neutral, PublicKeyToken=0738eb9f132ed756");
            ((System.Collections.Hashtable)engine.GetField("boundControls", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).Add(this, null);
        }
    }
}
