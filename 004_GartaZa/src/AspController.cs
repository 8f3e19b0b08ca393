/*
 * Sets up ClientController for the ASP server: HTTP POST in UTF-8 with no converter, and port 0,
 * so the request URI has no port part.
 */
using System.Text;

namespace GartaZa
{
    public class AspController : ClientController
    {
        public AspController() : base(AppConfig.Network.AspServUrl, 0)
        {
        }

        protected override string Tag
        {
            // Yields "AspController", which ClientController matches to write its ASP log lines.
            get { return GetType().Name; }
        }

        protected override CommProtocol Protocol
        {
            get { return CommProtocol.HTTP; }
        }

        protected override Encoding Encoding
        {
            get { return Encoding.UTF8; }
        }

        protected override HttpType HttpType
        {
            get { return HttpType.POST; }
        }

        protected override IDataConverter Converter
        {
            get { return null; }
        }
    }
}
