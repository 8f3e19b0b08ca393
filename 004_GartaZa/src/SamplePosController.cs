/*
 * Has the same POS settings as the POS client controller but is built on StandardController:
 * configured POS host and port, UTF-8 and POST, with protocol and converter chosen by the
 * configured POS type.
 */
using Nice.Com;
using System;

namespace GartaZa
{
    public class SamplePosController : StandardController
    {
        #region 생성자

        public SamplePosController() : base(AppConfig.Network.PosServIp, Util.ToInt(AppConfig.Network.PosServPort))
        {

        }

        #endregion 생성자

        #region 프로퍼티

        protected override string Tag { get => GetType().Name; }

        public string tag { get => Tag; }

        protected override CommProtocol Protocol { get => AppConfig.GetCommProtocol(AppConfig.GetPosType()); }

        protected override System.Text.Encoding Encoding { get => System.Text.Encoding.UTF8; }

        protected override HttpType HttpType { get => HttpType.POST; }

        /// <summary>
        /// Re-evaluated on every read, so each access creates a new converter.
        /// </summary>
        protected override IDataConverter Converter { get => DataConverter.Create(AppConfig.GetPosType()); }

        #endregion 프로퍼티
    }
}
