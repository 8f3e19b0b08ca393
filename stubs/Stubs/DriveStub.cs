// Stand-in for the cloud drive used by Util.DriveCreateAppFolder (tablet N700):
//   POST /drive/folders {"SHOP_CD":"..","FOLDER_NM":"yyyyMMdd"} -> {"FOLDER_ID":".."}
// Creates <root>/<SHOP_CD>/<FOLDER_NM>/ (root = stubs/data/drive, or <out>/drive when --out is given) and keeps
// its id in a .id file there, so asking again for the same folder returns the same id. Calls are kept in <out>/drive.log.
using System;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Stubs
{
    public class DriveStub
    {
        readonly string _root;
        readonly object _lock = new object();

        public DriveStub(string root)
        {
            _root = root;
        }

        public void Handle(HttpListenerContext ctx, byte[] body)
        {
            string text = Encoding.UTF8.GetString(body);
            Program.Log("DRIVE", ctx.Request.HttpMethod + " " + ctx.Request.Url.AbsolutePath + " " + text);
            if (ctx.Request.HttpMethod != "POST" || !ctx.Request.Url.AbsolutePath.TrimEnd('/').EndsWith("/drive/folders"))
            {
                Program.Reply(ctx, 404, "{\"ERROR\":\"no such call\"}", Encoding.UTF8, "application/json");
                return;
            }
            JObject req = JObject.Parse(text);
            string shop = (string)req["SHOP_CD"] ?? "", name = (string)req["FOLDER_NM"] ?? "";
            string id;
            lock (_lock)
            {
                string dir = Path.Combine(_root, shop, name);
                string idFile = Path.Combine(dir, ".id");
                Directory.CreateDirectory(dir);
                if (!File.Exists(idFile))
                    File.WriteAllText(idFile, Guid.NewGuid().ToString("N").Substring(0, 20));
                id = File.ReadAllText(idFile).Trim();
            }
            string reply = new JObject { ["FOLDER_ID"] = id }.ToString(Formatting.None);
            Program.Log("DRIVE", "-> " + reply);
            Program.Reply(ctx, 200, reply, Encoding.UTF8, "application/json; charset=utf-8");
        }
    }
}
