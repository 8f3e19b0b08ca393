using System.Collections.Generic;

namespace GartaZa.data.model.Robot
{
    /// <summary>
    /// GET robot/b2b/v2.0/device/litelist
    /// </summary>
    public class RetrieveDevicesLiteList_Res
    {
        public string resultCode { get; set; } = "";
        public Result result { get; set; } = new Result();
    }

    public class Result
    {
        public List<List> list { get; set; } = new List<List>();
    }

    /// <summary>
    /// 로봇 한 대의 상태
    /// </summary>
    public class List
    {
        public string deviceId { get; set; } = "";
        public string robotState { get; set; } = "";
        public string pagerMode { get; set; } = "";
        public string poiNameInOperation { get; set; } = "";
        public Snapshot snapshot { get; set; } = new Snapshot();
    }

    public class Snapshot
    {
        public DeviceState deviceState { get; set; } = new DeviceState();
    }

    public class DeviceState
    {
        public OperationState operationState { get; set; } = new OperationState();
    }

    public class OperationState
    {
        public string main { get; set; } = "";
        public string sub { get; set; } = "";
    }

    /// <summary>
    /// 그릇 회수 호출이 가능한 pagerMode 값
    /// </summary>
    public static class PagerMode
    {
        public static readonly string[] Y = { "Y" };
    }
}
