/*
 * Configures a client controller for the robot server: host from the robot settings with port 0
 * passed to the base, the robot protocol, UTF-8 text, POST requests and no data converter.
 */
using System;

using Nice.Com;

using PlusOrderAgent.Util;

namespace GartaZa
{
    public class RobotController : ClientController
    {
        #region 생성자

        public RobotController() : base(AppConfig.RobotEnv.ROBOT_SVR, 0)
        {
        }

        #endregion 생성자

        #region 프로퍼티

        protected override string Tag { get => "RobotController"; }

        protected override CommProtocol Protocol { get => CommProtocol.ROBOT; }

        protected override System.Text.Encoding Encoding { get => System.Text.Encoding.UTF8; }

        protected override HttpType HttpType { get => HttpType.POST; }

        protected override IDataConverter Converter { get => null; }

        #endregion 프로퍼티
    }
}
