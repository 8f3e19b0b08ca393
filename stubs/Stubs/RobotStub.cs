// Stand-in for the serving-robot REST server (AppConfig.RobotEnv.ROBOT_SVR), camelCase JSON:
//   PUT  /robot/b2b/v1.1/user/{userNo}/session   {"refreshToken"}  -> {"resultCode":"0000","result":{"authToken"}}
//   GET  /robot/b2b/v2.0/device/litelist          -> {"resultCode":"0000","result":{"list":[devices]}}
//   POST /robot/b2b/v1.1/device/{deviceId}/control {"dataSetList":[{"poiIds"}]} -> {"resultCode":"0000"}
// Users and devices come from stubs/data/robot.json; every call (with its headers) is kept in <out>/robot.log,
// the control bodies also in <out>/robot_control.log.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Stubs
{
    public class RobotStub
    {
        public void Handle(HttpListenerContext ctx, byte[] body)
        {
            string path = ctx.Request.Url.AbsolutePath;
            string text = Encoding.UTF8.GetString(body);
            string headers = string.Join(", ", ctx.Request.Headers.AllKeys.Select(k => k + "=" + ctx.Request.Headers[k]));
            Program.Log("ROBOT", ctx.Request.HttpMethod + " " + ctx.Request.Url.PathAndQuery + " [" + headers + "] " + text);

            JObject data = JObject.Parse(Program.ReadData("robot.json"));
            int status = 200;
            JObject rsp;
            Match m;
            if ((m = Regex.Match(path, @"/robot/b2b/v1\.1/user/([^/]+)/session$")).Success && ctx.Request.HttpMethod == "PUT")
            {
                JObject user = data["users"]?[m.Groups[1].Value] as JObject;
                string refresh = (string)JObject.Parse(text == "" ? "{}" : text)["refreshToken"];
                if (user == null || (string)user["refreshToken"] != refresh)
                {
                    status = 401;
                    rsp = new JObject { ["resultCode"] = "9001", ["resultMessage"] = "invalid refresh token" };
                }
                else
                    rsp = new JObject { ["resultCode"] = "0000", ["result"] = new JObject { ["authToken"] = user["authToken"] } };
            }
            else if (path.EndsWith("/robot/b2b/v2.0/device/litelist") && ctx.Request.HttpMethod == "GET")
                rsp = new JObject { ["resultCode"] = "0000", ["result"] = new JObject { ["list"] = data["devices"] } };
            else if ((m = Regex.Match(path, @"/robot/b2b/v1\.1/device/([^/]+)/control$")).Success && ctx.Request.HttpMethod == "POST")
            {
                bool known = (data["devices"] as JArray ?? new JArray()).Any(d => (string)d["deviceId"] == m.Groups[1].Value);
                if (!known)
                {
                    status = 404;
                    rsp = new JObject { ["resultCode"] = "9020", ["resultMessage"] = "unknown device" };
                }
                else
                {
                    File.AppendAllText(Path.Combine(Program.OutDir, "robot_control.log"), m.Groups[1].Value + " " + text + Environment.NewLine);
                    rsp = new JObject { ["resultCode"] = "0000" };
                }
            }
            else
            {
                status = 404;
                rsp = new JObject { ["resultCode"] = "9404", ["resultMessage"] = "no such call" };
            }
            string reply = rsp.ToString(Formatting.None);
            Program.Log("ROBOT", "-> " + status + " " + reply);
            Program.Reply(ctx, status, reply, Encoding.UTF8, "application/json; charset=utf-8");
        }
    }
}
