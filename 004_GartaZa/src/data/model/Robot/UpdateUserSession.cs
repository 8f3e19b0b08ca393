namespace GartaZa.data.model.Robot
{
    /// <summary>
    /// PUT robot/b2b/v1.1/user/{userNo}/session
    /// </summary>
    public class UpdateUserSession_Req
    {
        public string refreshToken { get; set; } = "";
    }

    public class UpdateUserSession_Res
    {
        public string resultCode { get; set; } = "";
        public SessionResult result { get; set; } = new SessionResult();
    }

    public class SessionResult
    {
        public string authToken { get; set; } = "";
    }
}
