/*
 * Runs the same TCP relay as its base class, but reads the TunnelListenPort, TunnelHost and
 * TunnelPort settings.
 */
using SoSTunnel.Core.Services.Impl;

namespace SoSTunnel.Core.Controllers
{
    public class SoSTunnelController : TcpProxyController
    {
        public SoSTunnelController(ConfigurationService configService, DataLoggerService loggerService)
            : base(configService, loggerService)
        {
            prefix = "Tunnel";
        }
    }
}
