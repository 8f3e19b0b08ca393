using System;
using System.Data;
using System.Linq;
using System.Threading;
using System.Xml;
using Newtonsoft.Json.Linq;
using Nice.Com;
using Xunit;

namespace NiceCom.Tests
{
    public class UtilTests
    {
        [Fact]
        public void Split_ByString_KeepsEmptyPiecesAndMultiCharSeparators()
        {
            Assert.Equal(new[] { "001", "", "A" }, "001%%A".Split("%"));
            Assert.Equal(new[] { "a", "b" }, "a::b".Split("::"));
            Assert.Equal(new[] { "" }, Util.Split("", "%"));
        }

        [Fact]
        public void JsonParse_BadInput_NullObjectAndEmptyArray()
        {
            Assert.Null("{bad".JsonParse());
            Assert.Null(Util.JsonParse("[1]"));
            Assert.Empty(Util.JsonParseArray(""));
            Assert.Empty(Util.JsonParseArray(null));
            Assert.False(Util.JsonContainsKey(null, "A"));
        }

        [Fact]
        public void JobjectToDataTable_EmptyKeyOneRow_KeyRowsFromArray_NoArrayNoRows()
        {
            JObject obj = Util.JsonParse(@"{""SHOP_CD"":""S1"",""LIST"":[{""SEQ"":2,""NM"":null},{""SEQ"":10,""NM"":""b"",""SUB"":[1]}]}");

            DataTable own = Util.JobjectToDataTable(obj, "");
            Assert.Single(own.Rows);
            Assert.Equal("S1", own.Rows[0]["SHOP_CD"]);

            DataTable list = Util.JobjectToDataTable(obj, "LIST");
            Assert.Equal(2, list.Rows.Count);
            Assert.Equal(typeof(long), list.Columns["SEQ"].DataType);   // 숫자 열은 숫자로 정렬된다
            Assert.Equal(DBNull.Value, list.Rows[0]["NM"]);
            Assert.Equal("[1]", list.Rows[1]["SUB"]);
            Assert.Equal(DBNull.Value, list.Rows[0]["SUB"]);

            Assert.Empty(Util.JobjectToDataTable(Util.JsonParse(@"{""LIST"":""""}"), "LIST").Rows);
            Assert.Empty(Util.JobjectToDataTable(null, "LIST").Rows);
        }

        [Fact]
        public void JsonToDataTable_DataTableToJarray_RoundTrip()
        {
            DataTable dt = Util.JsonToDataTable(@"[{""A"":1,""B"":""x""},{""A"":2,""B"":null}]");
            JArray arr = dt.DataTableToJarray();

            Assert.Equal(@"[{""A"":1,""B"":""x""},{""A"":2,""B"":null}]", arr.ToString(Newtonsoft.Json.Formatting.None));
            Assert.Single(Util.JsonToDataTable(@"{""A"":1}").Rows);
        }

        [Fact]
        public void XmlNodes_ElementsAnywhereToRows_AndBack()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(@"<TSP-NVP><TXJM-FD SRID=""MS000"" RETCD=""0000""/><DATA-HD SHOP_CD=""00001T""><DATA-DT A=""1"" B=""2""/><DATA-DT A=""3""/></DATA-HD></TSP-NVP>");

            DataTable dt = Util.XmlNodesToDataTable(doc, "DATA-DT");
            Assert.Equal(2, dt.Rows.Count);
            Assert.Equal("3", dt.Rows[1]["A"]);
            Assert.Equal(DBNull.Value, dt.Rows[1]["B"]);
            Assert.Equal("0000", Util.XmlNodesToDataTable(doc, "TXJM-FD").Rows[0]["RETCD"]);

            XmlDocument doc2 = new XmlDocument();
            XmlElement root = doc2.CreateElement("TSP-NVP");
            doc2.AppendChild(root);
            foreach (XmlNode node in Util.DataTableToXmlNodes(doc2, dt, "DATA-DT")) root.AppendChild(node);
            Assert.Equal(@"<TSP-NVP><DATA-DT A=""1"" B=""2"" /><DATA-DT A=""3"" B="""" /></TSP-NVP>", doc2.InnerXml);
        }

        [Fact]
        public void Amounts_VatIsTenOver110Rounded_FractionCutFirst()
        {
            Assert.Equal(1000, Util.GetVatAmt(11000));
            Assert.Equal(95, Util.GetVatAmt(1050));     // 95.45
            Assert.Equal(96, Util.GetVatAmt(1056.9));   // 1056 -> 96
            Assert.Equal(10000, Util.GetNoTaxAmt(11000, 1000));
            Assert.Equal(3000, Util.GetProdAmt(9000, 3));
        }

        [Fact]
        public void Text_DatesExtensionsAndByteSubstring()
        {
            Assert.Equal("20240102030405", "2024-01-02 03:04:05".GetDateTime());
            Assert.Equal("", Util.GetDateTime("not a date"));
            Assert.Equal(12, JToken.FromObject("12").ToInt());
            Assert.Equal(20240101000000L, "20240101000000".ToInt64());
            Assert.Equal("ab", "ab".SubStrRight(5));

            string name = new string('가', 30);
            Assert.Equal(25, Util.ByteSubstring(name, 0, 50, Util.EncodingType.Unicode).Length);
            Assert.Equal(16, Util.ByteSubstring(name, 0, 50, Util.EncodingType.UTF8).Length); // 3바이트 글자를 자르지 않는다
        }

        [Fact]
        public void SetupTimer_FiresAtTimeOfDay_PastTimeMakesNoTimer()
        {
            Timer past = null;
            Util.SetupTimer(ref past, DateTime.Now.TimeOfDay - TimeSpan.FromMinutes(1), () => { });
            Assert.Null(past);

            ManualResetEvent fired = new ManualResetEvent(false);
            Timer soon = null;
            Util.SetupTimer(ref soon, DateTime.Now.TimeOfDay + TimeSpan.FromMilliseconds(300), () => fired.Set());
            Assert.True(fired.WaitOne(5000));
        }
    }
}
