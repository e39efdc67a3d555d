/*
 * Starts the generic tunnel controller, the TCP proxy controller, or both, as the configured
 * tunnel mode selects, sharing one cancellation token between them. Main then waits for a console
 * line or for the started controllers to end, whichever comes first. The logger service is
 * disposed on every exit path.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

using log4net;
using log4net.Config;

using SoSTunnel.Core.Services.Api;
using SoSTunnel.Core.Services.Impl;
using SoSTunnel.Core.Controllers;
using SoSTunnel.Core.Utils;

namespace SoSTunnel
{
    class Program
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        static void Main(string[] args)
        {
            XmlConfigurator.Configure(); // configure log4net

            ConfigurationService configService = null;
            DataLoggerService loggerService = null;
            log.Info("SoSTunnel started, " + VersionInfo.GetAsString());
            try
            {
                configService = new ConfigurationService();
                loggerService = new DataLoggerService(configService);

                CancellationTokenSource cts = new CancellationTokenSource();

                SoSTunnelController tunnelController = new SoSTunnelController(configService, loggerService);
                TcpProxyController proxyController = new TcpProxyController(configService, loggerService);

                Task runTask1 = null;
                Task runTask2 = null;
                
                if (configService.TunnelMode == TunnelMode.GenericTunnel || configService.TunnelMode == TunnelMode.Both)
                    runTask1 = tunnelController.Run(cts.Token);
                if (configService.TunnelMode == TunnelMode.PaxPosTunnel || configService.TunnelMode == TunnelMode.Both)
                    runTask2 = proxyController.Run(cts.Token);

                // Neither mode branch matched, so the mode lies outside the three handled values;
                // this throw is caught below and logged as fatal.
                if (runTask1 == null && runTask2 == null) throw new ApplicationException(string.Format("Unknown value of '{0}' enum: {1}", "TunnelMode", configService.TunnelMode));

                Task<string> runReadLine = TaskEx.Run(() => Console.ReadLine());
                // Null tasks are filtered out because only one controller may have been started,
                // so WhenAll tracks just the started ones.
                Task runTask = TaskEx.WhenAll(new Task[] { runTask1, runTask2 }.Where(x => x != null).ToArray());
                // WhenAny completes as soon as a console line is read or every started controller
                // has ended.
                TaskEx.WhenAny(runReadLine, runTask).ActiveWaiting(500);
                // Cancellation is sent only when Enter was pressed; if the tunnels ended first,
                // the program exits.
                if (runReadLine.IsCompleted)
                {
                    log.Info("Sending CANCEL reqeust...");
                    cts.Cancel();
                    runTask.ActiveWaiting(500);
                }
                // Wait rethrows a controller failure as an AggregateException, which reaches the
                // fatal handler.
                runTask.Wait();
                log.Info("Exiting...");
            }
            catch (Exception e)
            {
                log.Fatal("Fatal exception (in Main() function)", e);
            }
            finally
            {
                // The null check covers a failure in either service constructor, before the logger
                // exists.
                if (loggerService != null) loggerService.Dispose();
            }
        }
    }
}
