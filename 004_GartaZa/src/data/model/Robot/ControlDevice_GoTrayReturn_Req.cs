using System.Collections.Generic;

namespace GartaZa.data.model.Robot
{
    /// <summary>
    /// POST robot/b2b/v1.1/device/{deviceId}/control
    /// </summary>
    public class ControlDevice_GoTrayReturn_Req
    {
        public List<DataSetList> dataSetList { get; set; } = new List<DataSetList>();
    }

    public class DataSetList
    {
        /// <summary>
        /// JSON 객체 문자열, 예: {"1":"T05","2":"T11"}
        /// </summary>
        public string poiIds { get; set; } = "";
    }

    /// <summary>
    /// 로봇 서버 오류 응답
    /// </summary>
    public class Error_Res
    {
        public string resultCode { get; set; } = "";
    }
}
