// Stand-in for the shop's POS (AppConfig.Network.PosServIp/PosServPort):
//  - META (and SAMPLE/9999) over HTTP: UTF-8 JSON posted to /PosConnection, answered by WORK_CD from
//    stubs/data/pos_meta.json (4000 tables, 1000/2000/3000 classes, 5000 products, 8000/8010 sets, 1100 sale date);
//    6010/8020 orders are kept per table, a repeated ORDER_NO is answered 6011/E0011 or 8021/E0023 (the duplicate
//    codes the agent turns into success), 8060 returns the table's kept orders.
//  - OKPOS: EUC-KR JSON posted to /okdc by stubs/okdc/libOKDC.so (the stand-in for the native OKDC.dll), answered
//    by COMMAND from stubs/data/pos_okpos.json, master_info paged by COUNT_PER_PAGE/CURRENT_PAGE_NUMBER with
//    TOTAL_PAGE_COUNT; req_order kept per table, order_info returns them, table_clear drops them.
//  - OKPOS callbacks: a document posted to /okdc/callback by the person running it (UTF-8 JSON, e.g.
//    {"COMMAND":"callback/master_change"}) is queued as posted; GET /okdc/callback (asked by libOKDC.so) takes the oldest
//    (UTF-8) or answers 204 when there is none.
// Every request is kept in <out>/pos.log; the orders in <out>/pos_orders_meta.json and pos_orders_okpos.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Stubs
{
    public class PosStub
    {
        static readonly Encoding EucKr = Encoding.GetEncoding(51949);
        readonly object _lock = new object();
        readonly Dictionary<string, JArray> _metaOrders = new Dictionary<string, JArray>();
        readonly Dictionary<string, JArray> _okposOrders = new Dictionary<string, JArray>();
        readonly Queue<string> _callbacks = new Queue<string>();
        int _posOrderNo;

        public void Handle(HttpListenerContext ctx, byte[] body)
        {
            if (ctx.Request.Url.AbsolutePath.TrimEnd('/').EndsWith("/okdc/callback"))
            {
                Callback(ctx, body);
                return;
            }
            bool okdc = ctx.Request.Url.AbsolutePath.TrimEnd('/').EndsWith("/okdc");
            Encoding enc = okdc ? EucKr : Encoding.UTF8;
            string text = enc.GetString(body);
            Program.Log("POS", ctx.Request.Url.AbsolutePath + " " + text);

            JObject req = JObject.Parse(text);
            JObject rsp;
            lock (_lock)
                rsp = okdc ? Okpos(req, JObject.Parse(Program.ReadData("pos_okpos.json")))
                           : Meta(req, JObject.Parse(Program.ReadData("pos_meta.json")));

            string reply = rsp.ToString(Formatting.None);
            Program.Log("POS", "-> " + reply);
            Program.Reply(ctx, 200, reply, enc, "application/json; charset=" + (okdc ? "euc-kr" : "utf-8"));
        }

        /// <summary>POST: queues the posted callback document; GET: hands out the oldest one (204 when none).</summary>
        void Callback(HttpListenerContext ctx, byte[] body)
        {
            string doc = null;
            int queued;
            lock (_lock)
            {
                if (ctx.Request.HttpMethod == "POST")
                {
                    // Queued exactly as posted; Parse only refuses a body that is not JSON.
                    doc = Encoding.UTF8.GetString(body);
                    JObject.Parse(doc);
                    _callbacks.Enqueue(doc);
                }
                else if (_callbacks.Count > 0)
                {
                    doc = _callbacks.Dequeue();
                }
                queued = _callbacks.Count;
            }
            if (ctx.Request.HttpMethod == "POST")
            {
                Program.Log("POS", "/okdc/callback queued " + doc);
                Program.Reply(ctx, 200, new JObject { ["RESULT"] = "queued", ["QUEUED"] = queued }.ToString(Formatting.None), Encoding.UTF8, "application/json; charset=utf-8");
            }
            else if (doc != null)
            {
                Program.Log("POS", "/okdc/callback taken " + doc);
                Program.Reply(ctx, 200, doc, Encoding.UTF8, "application/json; charset=utf-8");
            }
            else
            {
                Program.Reply(ctx, 204, new byte[0], "text/plain");
            }
        }

        #region META

        JObject Meta(JObject req, JObject data)
        {
            string wc = (string)req["WORK_CD"] ?? "";
            var rsp = new JObject { ["VERSION"] = req["VERSION"] ?? "0010", ["WORK_CD"] = wc.Length == 4 ? wc.Substring(0, 3) + (char)(wc[3] + 1) : wc, ["ERROR_CD"] = "E0000", ["ERROR_MSG"] = "" };
            switch (wc)
            {
                case "4000": return List(rsp, data, "TBL_LIST", "TBL_CNT");
                case "1000": return List(rsp, data, "PROD_L1_LIST", "PROD_L1_CNT");
                case "2000": return List(rsp, data, "PROD_L2_LIST", "PROD_L2_CNT");
                case "3000": return List(rsp, data, "PROD_L3_LIST", "PROD_L3_CNT");
                case "5000": return List(rsp, data, "PROD_LIST", "PROD_CNT");
                case "8000": return List(rsp, data, "SETGRP_INFO", "SETGRP_CNT");
                case "8010": return List(rsp, data, "SETITEM_INFO", "SETITEM_CNT");
                case "1100": rsp["SAL_YMD"] = data["SAL_YMD"]; return rsp;
                case "6010":
                case "8020":
                    {
                        string orderNo = (string)req["ORDER_NO"];
                        if (_metaOrders.Values.SelectMany(a => a).Any(o => (string)o["ORDER_NO"] == orderNo))
                        {
                            rsp["ERROR_CD"] = wc == "6010" ? "E0011" : "E0023";
                            rsp["ERROR_MSG"] = "이미 등록된 주문입니다.";
                            return rsp;
                        }
                        var order = (JObject)req.DeepClone();
                        order["POS_ORDER_NO"] = (++_posOrderNo).ToString("D6");
                        Orders(_metaOrders, (string)req["TBL_NO"]).Add(order);
                        Save("pos_orders_meta.json", _metaOrders);
                        foreach (string k in new[] { "ORDER_NO", "TBL_NO", "TOTAL_AMT", "TOTAL_VAT", "TOTAL_DC", "ORDER_STATUS", "CANCEL_YN" })
                            rsp[k] = req[k] ?? "";
                        return rsp;
                    }
                case "8060":
                    {
                        var items = new JArray();
                        foreach (JObject o in Orders(_metaOrders, (string)req["TBL_NO"]))
                            foreach (JObject item in (o["ITEM_INFO"] as JArray ?? new JArray()))
                            {
                                var i = (JObject)item.DeepClone();
                                i["ITEM_ORDER_NO"] = o["ORDER_NO"];
                                i["POS_ITEM_ORDER_NO"] = o["POS_ORDER_NO"];
                                items.Add(i);
                            }
                        rsp["ITEM_CNT"] = items.Count;
                        rsp["ITEM_INFO"] = items;
                        return rsp;
                    }
                default:
                    // 8040 table lock, 8070 alive and any other code relayed by the agent: accepted (kept in the log).
                    return rsp;
            }
        }

        static JObject List(JObject rsp, JObject data, string key, string cntKey)
        {
            var rows = data[key] as JArray ?? new JArray();
            rsp[cntKey] = rows.Count;
            rsp[key] = rows;
            return rsp;
        }

        #endregion

        #region OKPOS

        JObject Okpos(JObject req, JObject data)
        {
            string cmd = (string)req["COMMAND"] ?? "";
            var rsp = new JObject { ["COMMAND"] = cmd, ["RESULT_CODE"] = "0000", ["RESULT_MSG"] = "" };
            if (cmd != "store/req_connkey" && (string)req["CONN_KEY"] != (string)data["CONNKEY"])
            {
                rsp["RESULT_CODE"] = "9001";
                rsp["RESULT_MSG"] = "연결키가 올바르지 않습니다.";
                return rsp;
            }
            JObject d = req["DATA"] as JObject ?? new JObject();
            string table = (string)d["TABLE_CD"] ?? "";
            switch (cmd)
            {
                case "store/req_connkey":
                    rsp["CONNKEY"] = data["CONNKEY"];
                    rsp["SHOP_CD"] = data["SHOP_CD"];
                    return rsp;
                case "store/setting_policy":
                    return rsp;
                case "store/store_info":
                    rsp["DATA"] = new JObject { ["SALE_DATE"] = data["SALE_DATE"], ["SHOP_NM"] = data["SHOP_NM"] };
                    return rsp;
                case "store/master_info":
                    {
                        string target = (string)req["TARGET"] ?? "";
                        var rows = data["MASTER"]?[target] as JArray ?? new JArray();
                        int per = Math.Max(1, (int?)req["COUNT_PER_PAGE"] ?? 70);
                        int pageNo = Math.Max(1, (int?)req["CURRENT_PAGE_NUMBER"] ?? 1);
                        rsp["TARGET"] = target;
                        rsp["TOTAL_PAGE_COUNT"] = Math.Max(1, (rows.Count + per - 1) / per).ToString();
                        rsp["DATA"] = new JObject { [target] = new JArray(rows.Skip((pageNo - 1) * per).Take(per)) };
                        return rsp;
                    }
                case "table/table_state_info":
                    rsp["DATA"] = new JObject { ["TABLEUSE"] = new JArray(new JObject { ["TABLE_CD"] = table, ["LOCK_FG"] = (string)data["TABLE_LOCK"]?[table] ?? "0" }) };
                    return rsp;
                case "table/order/order_info":
                    {
                        JArray orders = Orders(_okposOrders, table);
                        if (orders.Count == 0)
                        {
                            rsp["RESULT_CODE"] = "8001";
                            rsp["RESULT_MSG"] = "주문 내역이 없습니다.";
                            return rsp;
                        }
                        var last = (JObject)orders.Last;
                        rsp["DATA"] = new JArray(new JObject
                        {
                            ["TABLE_CD"] = table,
                            ["EXTERNAL_ORDER_NO"] = last["EXTERNAL_ORDER_NO"],
                            ["EXTERNAL_ORDER_SEQ"] = last["EXTERNAL_ORDER_SEQ"],
                            ["ORDER_NO"] = last["POS_ORDER_NO"],
                            ["ORDER_INFO"] = new JArray(orders.SelectMany(o => o["ORDER_INFO"] as JArray ?? new JArray()))
                        });
                        return rsp;
                    }
                case "table/order/req_order":
                    {
                        if (_okposOrders.Values.SelectMany(a => a).Any(o => (string)o["EXTERNAL_ORDER_NO"] == (string)d["EXTERNAL_ORDER_NO"] && (string)o["EXTERNAL_ORDER_SEQ"] == (string)d["EXTERNAL_ORDER_SEQ"]))
                        {
                            rsp["RESULT_CODE"] = "8610";
                            rsp["RESULT_MSG"] = "이미 등록된 주문입니다.";
                            return rsp;
                        }
                        var order = (JObject)d.DeepClone();
                        order["POS_ORDER_NO"] = (++_posOrderNo).ToString("D6");
                        foreach (JObject line in (order["ORDER_INFO"] as JArray ?? new JArray()))
                            line["INS_DT"] = DateTime.Now.ToString("yyyyMMddHHmmss");
                        Orders(_okposOrders, table).Add(order);
                        Save("pos_orders_okpos.json", _okposOrders);
                        rsp["DATA"] = new JObject { ["ORDER_NO"] = order["POS_ORDER_NO"], ["TABLE_CD"] = table };
                        return rsp;
                    }
                case "table/order/table_clear":
                    _okposOrders.Remove(table);
                    Save("pos_orders_okpos.json", _okposOrders);
                    return rsp;
                default:
                    rsp["RESULT_CODE"] = "9999";
                    rsp["RESULT_MSG"] = "지원하지 않는 명령입니다: " + cmd;
                    return rsp;
            }
        }

        #endregion

        static JArray Orders(Dictionary<string, JArray> store, string table)
        {
            if (!store.TryGetValue(table ?? "", out JArray a))
                store[table ?? ""] = a = new JArray();
            return a;
        }

        static void Save(string file, Dictionary<string, JArray> store)
        {
            File.WriteAllText(Path.Combine(Program.OutDir, file), JsonConvert.SerializeObject(store, Formatting.Indented), Encoding.UTF8);
        }
    }
}
