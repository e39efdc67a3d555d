/*
 * Accepts TCP connections on a configured port and relays each one to a configured host, logging
 * every chunk in both directions. Run owns the listener loop and hands each accepted client to
 * Relay without awaiting it, so connections run side by side. Relay connects to the target and
 * starts one Pump task per direction. Setting keys are built from prefix, so "PaxPos" reads
 * PaxPosListenPort, PaxPosHost and PaxPosPort.
 */
using System;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

using log4net;

using SoSTunnel.Core.Services.Impl;

namespace SoSTunnel.Core.Controllers
{
    public class TcpProxyController
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly ConfigurationService configService;
        private readonly DataLoggerService loggerService;
        /// <summary>
        /// Subclasses overwrite this in their constructor to switch to another set of setting keys.
        /// </summary>
        protected string prefix = "PaxPos";

        public TcpProxyController(ConfigurationService configService, DataLoggerService loggerService)
        {
            this.configService = configService;
            this.loggerService = loggerService;
        }

        public async Task Run(CancellationToken token)
        {
            TcpListener listener = TcpListener.Create(int.Parse(configService.Get(prefix + "ListenPort")));
            try
            {
                listener.Start();
                // Cancelling stops the listener, which makes the pending accept throw and so ends
                // the loop.
                token.Register(listener.Stop);
                while (true) Relay(await listener.AcceptTcpClientAsync());
            }
            catch (Exception e)
            {
                // An exception after cancellation is the expected way to shut down, so only other
                // failures are logged.
                if (!token.IsCancellationRequested) log.Error(prefix + " tunnel failed", e);
            }
        }

        private async void Relay(TcpClient client)
        {
            try
            {
                using (client)
                using (TcpClient target = new TcpClient())
                {
                    await target.ConnectAsync(configService.Get(prefix + "Host"), int.Parse(configService.Get(prefix + "Port")));
                    NetworkStream clientStream = client.GetStream(), targetStream = target.GetStream();
                    // The relay finishes once either direction ends, and leaving the using blocks
                    // then closes both connections.
                    await TaskEx.WhenAny(Pump(clientStream, targetStream, prefix + " >"), Pump(targetStream, clientStream, prefix + " <"));
                }
            }
            catch (Exception e)
            {
                log.Error(prefix + " relay failed", e);
            }
        }

        private async Task Pump(NetworkStream from, NetworkStream to, string direction)
        {
            byte[] buffer = new byte[4096];
            int count;
            while ((count = await from.ReadAsync(buffer, 0, buffer.Length)) > 0)
            {
                loggerService.Log(direction, buffer, count);
                await to.WriteAsync(buffer, 0, count);
            }
        }
    }
}
