/*
 * Configures a client controller for the POS server with the configured POS host and port, UTF-8
 * text and POST requests, and takes its protocol and data converter from the configured POS type.
 */
using Nice.Com;
using System;

namespace GartaZa
{
    public class PosController : ClientController
    {
        #region 생성자

        public PosController() : base(AppConfig.Network.PosServIp, Util.ToInt(AppConfig.Network.PosServPort))
        {

        }

        #endregion 생성자

        #region 프로퍼티

        /// <summary>
        /// Uses the runtime type name, so a subclass would log under its own class name.
        /// </summary>
        protected override string Tag { get => GetType().Name; }

        public string tag { get => Tag; }

        protected override CommProtocol Protocol { get => AppConfig.GetCommProtocol(AppConfig.GetPosType()); }

        protected override System.Text.Encoding Encoding { get => System.Text.Encoding.UTF8; }

        protected override HttpType HttpType { get => HttpType.POST; }

        /// <summary>
        /// Expression-bodied, so each read calls DataConverter.Create again and follows the POS
        /// type configured at that moment.
        /// </summary>
        protected override IDataConverter Converter { get => DataConverter.Create(AppConfig.GetPosType()); }

        #endregion 프로퍼티
    }
}
