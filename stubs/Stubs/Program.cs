// Stand-in launcher for the agent's outside parties: the ASP cloud ordering service, the POS (META HTTP and the
// OKPOS bridge used by stubs/okdc/libOKDC.so), the serving-robot server and the cloud drive.
// Listens on 127.0.0.1 only; ports come from the command line; replies are built from the JSON data files in
// stubs/data and from what was sent; everything received is kept under the --out folder (default stubs/data/received).
//
//   mono Stubs.exe [--asp 18080] [--pos 18090] [--robot 18100] [--drive 18110] [--data <dir>] [--out <dir>]
//   (port 0 = that stand-in is off)
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace Stubs
{
    public static class Program
    {
        public static string DataDir;
        public static string OutDir;
        static readonly object _logLock = new object();

        public static int Main(string[] args)
        {
            int asp = 18080, pos = 18090, robot = 18100, drive = 18110;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--asp": asp = int.Parse(args[i + 1]); break;
                    case "--pos": pos = int.Parse(args[i + 1]); break;
                    case "--robot": robot = int.Parse(args[i + 1]); break;
                    case "--drive": drive = int.Parse(args[i + 1]); break;
                    case "--data": DataDir = Path.GetFullPath(args[i + 1]); break;
                    case "--out": OutDir = Path.GetFullPath(args[i + 1]); break;
                    default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
                }
            }
            if (DataDir == null) DataDir = FindDataDir();
            if (DataDir == null) { Console.Error.WriteLine("stubs/data not found: give --data <dir>"); return 2; }
            // The drive folders go beside the data by default (stubs/data/drive), under --out when one is given.
            string driveRoot = Path.Combine(OutDir ?? DataDir, "drive");
            if (OutDir == null) OutDir = Path.Combine(DataDir, "received");
            Directory.CreateDirectory(OutDir);

            if (asp > 0) Serve("ASP", asp, new AspStub(asp).Handle);
            if (pos > 0) Serve("POS", pos, new PosStub().Handle);
            if (robot > 0) Serve("ROBOT", robot, new RobotStub().Handle);
            if (drive > 0) Serve("DRIVE", drive, new DriveStub(driveRoot).Handle);
            Console.WriteLine("stand-ins ready (data " + DataDir + ", out " + OutDir + ")");
            Console.Out.Flush();
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        /// <summary>Walks up from the exe folder and the working folder to the first stubs/data/asp.json.</summary>
        static string FindDataDir()
        {
            foreach (string start in new[] { AppDomain.CurrentDomain.BaseDirectory, Environment.CurrentDirectory })
            {
                for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
                {
                    string c = Path.Combine(d.FullName, "stubs", "data");
                    if (File.Exists(Path.Combine(c, "asp.json"))) return c;
                    if (File.Exists(Path.Combine(d.FullName, "data", "asp.json"))) return Path.Combine(d.FullName, "data");
                }
            }
            return null;
        }

        public delegate void Handler(HttpListenerContext ctx, byte[] body);

        static void Serve(string name, int port, Handler handler)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine(name + " on http://127.0.0.1:" + port + "/");
            new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext ctx = listener.GetContext();
                    ThreadPool.QueueUserWorkItem(_ =>
                    {
                        try
                        {
                            var ms = new MemoryStream();
                            ctx.Request.InputStream.CopyTo(ms);
                            handler(ctx, ms.ToArray());
                        }
                        catch (Exception e)
                        {
                            Log(name, "ERROR " + e);
                            try { Reply(ctx, 500, e.Message, Encoding.UTF8, "text/plain"); } catch { }
                        }
                    });
                }
            }) { IsBackground = true }.Start();
        }

        public static void Reply(HttpListenerContext ctx, int status, string text, Encoding enc, string contentType)
        {
            Reply(ctx, status, enc.GetBytes(text), contentType);
        }

        public static void Reply(HttpListenerContext ctx, int status, byte[] bytes, string contentType)
        {
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = contentType;
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.OutputStream.Close();
        }

        /// <summary>Appends one line to &lt;out&gt;/&lt;party&gt;.log and echoes it to the console.</summary>
        public static void Log(string party, string line)
        {
            string text = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + line.Replace("\r", "").Replace("\n", " ");
            lock (_logLock)
            {
                File.AppendAllText(Path.Combine(OutDir, party.ToLower() + ".log"), text + Environment.NewLine, Encoding.UTF8);
                Console.WriteLine("[" + party + "] " + (text.Length > 300 ? text.Substring(0, 300) + "..." : text));
            }
        }

        public static string ReadData(string file)
        {
            return File.ReadAllText(Path.Combine(DataDir, file), Encoding.UTF8);
        }
    }
}
