// Stand-in for the ASP cloud ordering service (AppConfig.Network.AspServUrl): XML envelopes TSP-NVP / TXJM-FD posted
// to SvrApp/CT000.java, SvrApp/MS000.java and SvrApp/TO000.java (dispatch is by TXJM-FD@SRID, any path), and the
// file downloads GET /common/jsp/file_download.jsp?file_path=<path> served from stubs/data/files.
// Data: stubs/data/asp.json (installers and their shops; per shop the master tables by request id, the products
// for TO050). Every request is kept in <out>/asp.log; uploads (TO0xx) also as <out>/asp/<SHOP_CD>/<SRID>.xml.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;

namespace Stubs
{
    public class AspStub
    {
        readonly string _self;

        public AspStub(int port)
        {
            _self = "127.0.0.1:" + port;
        }

        public void Handle(HttpListenerContext ctx, byte[] body)
        {
            string path = ctx.Request.Url.AbsolutePath;
            if (ctx.Request.HttpMethod == "GET" && path.EndsWith("/common/jsp/file_download.jsp"))
            {
                Download(ctx);
                return;
            }

            // The data file is read on every request, so edits take effect without a restart.
            JObject data = JObject.Parse(Program.ReadData("asp.json"));
            string text = Encoding.UTF8.GetString(body);
            var req = XDocument.Parse(text);
            string srid = Attr(req.Descendants("TXJM-FD").FirstOrDefault(), "SRID");
            XElement hd = req.Descendants("DATA-HD").FirstOrDefault();
            string shopCd = Attr(hd, "SHOP_CD");
            Program.Log("ASP", path + " " + srid + " " + (srid == "CT010" ? "(INST_USER_ID " + Attr(hd, "INST_USER_ID") + ")" : text));

            XElement reply;
            JObject shop = data["shops"]?[shopCd] as JObject;
            if (srid == "CT010")
                reply = Login(data, hd);
            else if (srid == "CT020")
                reply = Certify(data, hd);
            else if (shop == null)
                reply = Envelope(srid, "9001", "등록되지 않은 매장입니다: " + shopCd);
            else if (srid == "MS000")
                reply = MasterCheck(shop, req);
            else if (srid == "TO050")
                reply = Products(shop, Attr(hd, "UPD_DT"));
            else if (srid == "TO060")
                reply = ProductDate(shop);
            else if (srid.StartsWith("TO"))
                reply = Keep(shopCd, srid, req);
            else if (shop["masters"]?[srid] != null)
                reply = MasterPage(data, shop["masters"][srid] as JObject, srid, Attr(hd, "MST_SEQ"));
            else
                reply = Envelope(srid, "9999", "지원하지 않는 요청입니다: " + srid);

            var doc = new XDocument(new XDeclaration("1.0", "UTF-8", null), reply);
            Program.Reply(ctx, 200, doc.Declaration + doc.ToString(SaveOptions.DisableFormatting), new UTF8Encoding(false), "text/xml; charset=UTF-8");
        }

        static string Attr(XElement e, string name)
        {
            return e?.Attribute(name)?.Value ?? "";
        }

        static XElement Envelope(string srid, string retcd, string retmsg)
        {
            return new XElement("TSP-NVP", new XElement("TXJM-FD", new XAttribute("SRID", srid), new XAttribute("RETCD", retcd), new XAttribute("RETMSG", retmsg)));
        }

        /// <summary>One DATA-DT element per JSON row; "{ASP}" in a value becomes this stand-in's host:port.</summary>
        XElement Row(JObject row)
        {
            return new XElement("DATA-DT", row.Properties().Select(p => new XAttribute(p.Name, ((string)p.Value ?? "").Replace("{ASP}", _self))));
        }

        /// <summary>CT010 installer login: the installer's shops, or a refusal for an unknown id or a wrong password.</summary>
        XElement Login(JObject data, XElement hd)
        {
            JObject inst = data["installers"].Children<JObject>().FirstOrDefault(i => (string)i["INST_USER_ID"] == Attr(hd, "INST_USER_ID"));
            if (inst == null || (string)inst["INST_USER_PWD"] != Attr(hd, "INST_USER_PWD"))
                return Envelope("CT010", "1001", "아이디 또는 비밀번호가 일치하지 않습니다.");

            XElement reply = Envelope("CT010", "0000", "");
            foreach (string shopCd in inst["shops"].Values<string>())
            {
                JObject shop = (JObject)data["shops"][shopCd];
                reply.Add(Row(new JObject { ["SHOP_CD"] = shopCd, ["SHOP_NM"] = shop["SHOP_NM"], ["POS_NO"] = shop["POS_NO"] }));
            }
            return reply;
        }

        /// <summary>CT020 certification: accepted when the installer has the shop; the MAC address sent is kept in the log.</summary>
        XElement Certify(JObject data, XElement hd)
        {
            JObject inst = data["installers"].Children<JObject>().FirstOrDefault(i => (string)i["INST_USER_ID"] == Attr(hd, "INST_USER_ID"));
            if (inst == null || !inst["shops"].Values<string>().Contains(Attr(hd, "SHOP_CD")))
                return Envelope("CT020", "1002", "인증할 수 없는 매장입니다.");
            return Envelope("CT020", "0000", "");
        }

        /// <summary>MS000: for every REQT_NM the agent sent (its LAST_SEQ), the number of rows after that sequence.</summary>
        XElement MasterCheck(JObject shop, XDocument req)
        {
            XElement dt = req.Descendants("DATA-DT").FirstOrDefault();
            var counts = new JObject();
            foreach (XAttribute a in dt?.Attributes() ?? Enumerable.Empty<XAttribute>())
            {
                JObject m = shop["masters"].Children<JProperty>().Select(p => (JObject)p.Value).FirstOrDefault(v => (string)v["REQT_NM"] == a.Name.LocalName);
                int last = int.TryParse(a.Value, out int n) ? n : 0;
                counts[a.Name.LocalName] = m == null ? "0" : Math.Max(0, ((JArray)m["rows"]).Count - last).ToString();
            }
            XElement reply = Envelope("MS000", "0000", "");
            reply.Add(Row(counts));
            return reply;
        }

        /// <summary>&lt;REQT_ID&gt;0 master page: the rows after MST_SEQ (row n has sequence n), pageSize at a time.</summary>
        XElement MasterPage(JObject data, JObject master, string srid, string mstSeq)
        {
            var rows = (JArray)master["rows"];
            int from = int.TryParse(mstSeq, out int n) ? n : 0;
            int size = (int?)data["pageSize"] ?? 50;
            var page = rows.Skip(from).Take(size).Cast<JObject>().ToList();
            int maxSeq = from + page.Count;

            XElement reply = Envelope(srid, "0000", "");
            XElement fd = reply.Element("TXJM-FD");
            fd.Add(new XAttribute("TABLE_NAME", (string)master["TABLE_NAME"]), new XAttribute("MAX_SEQ", maxSeq));
            reply.Add(new XElement("DATA-HD", new XAttribute("LAST_YN", maxSeq < rows.Count ? "N" : "Y"), new XAttribute("DATA_CNT", page.Count)));
            foreach (JObject r in page)
            {
                var row = (JObject)r.DeepClone();
                if (row["PROC_FG"] == null) row["PROC_FG"] = "I";
                reply.Add(Row(row));
            }
            return reply;
        }

        /// <summary>TO050: products changed after the UPD_DT the agent sent (all when empty).</summary>
        XElement Products(JObject shop, string updDt)
        {
            var rows = (shop["products"] as JArray ?? new JArray()).Cast<JObject>()
                .Where(r => string.CompareOrdinal(Max((string)r["UPD_DT"], (string)r["IMAGE_UPD_DT"]), updDt) > 0).ToList();
            XElement reply = Envelope("TO050", "0000", "");
            reply.Add(new XElement("DATA-HD", new XAttribute("DATA_CNT", rows.Count)));
            foreach (JObject r in rows) reply.Add(Row(r));
            return reply;
        }

        /// <summary>TO060: the newest product and image change times, in TXJM-FD/DATA-HD where the agent reads them.</summary>
        XElement ProductDate(JObject shop)
        {
            var rows = (shop["products"] as JArray ?? new JArray()).Cast<JObject>().ToList();
            string upd = rows.Select(r => (string)r["UPD_DT"] ?? "").DefaultIfEmpty("0").Max();
            string img = rows.Select(r => (string)r["IMAGE_UPD_DT"] ?? "").DefaultIfEmpty("0").Max();
            XElement reply = Envelope("TO060", "0000", "");
            reply.Element("TXJM-FD").Add(new XElement("DATA-HD", new XAttribute("UPD_DT", upd), new XAttribute("IMAGE_UPD_DT", img)));
            return reply;
        }

        static string Max(string a, string b)
        {
            a = a ?? ""; b = b ?? "";
            return string.CompareOrdinal(a, b) >= 0 ? a : b;
        }

        /// <summary>TO0xx uploads: kept as the latest document per shop and SRID.</summary>
        XElement Keep(string shopCd, string srid, XDocument req)
        {
            string dir = Path.Combine(Program.OutDir, "asp", shopCd);
            Directory.CreateDirectory(dir);
            req.Save(Path.Combine(dir, srid + ".xml"));
            Program.Log("ASP", srid + " kept: " + req.Descendants("DATA-DT").Count() + " rows");
            return Envelope(srid, "0000", "");
        }

        /// <summary>file_download.jsp?file_path=/dir/name: the file from stubs/data/files/dir/name.</summary>
        void Download(HttpListenerContext ctx)
        {
            string rel = (ctx.Request.QueryString["file_path"] ?? "").TrimStart('/');
            string file = Path.Combine(Program.DataDir, "files", rel);
            Program.Log("ASP", "download " + rel);
            if (!File.Exists(file))
            {
                Program.Reply(ctx, 404, "not found: " + rel, Encoding.UTF8, "text/plain");
                return;
            }
            Program.Reply(ctx, 200, File.ReadAllBytes(file), "application/octet-stream");
        }
    }
}
