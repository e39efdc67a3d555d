/*
 * Appends one line per relayed chunk to the file named by the DataLogFile setting, flushing after
 * every write.
 */
using System;
using System.IO;

namespace SoSTunnel.Core.Services.Impl
{
    public class DataLoggerService : IDisposable
    {
        private readonly StreamWriter writer;

        public DataLoggerService(ConfigurationService configService)
        {
            writer = new StreamWriter(configService.Get("DataLogFile"), true) { AutoFlush = true };
        }

        public void Log(string direction, byte[] data, int count)
        {
            lock (writer)
            {
                // The lock keeps concurrent pumps from interleaving lines. For example, bytes 0x01
                // 0x2A with direction "Tunnel >" give a round-trip timestamp followed by "Tunnel >
                // 01-2A".
                writer.WriteLine("{0:O} {1} {2}", DateTime.Now, direction, BitConverter.ToString(data, 0, count));
            }
        }

        public void Dispose()
        {
            writer.Dispose();
        }
    }
}
