/*
 * Reads settings from the application's appSettings section. TunnelMode parses its entry by name,
 * so a missing or unknown value throws.
 */
using System;
using System.Configuration;

using SoSTunnel.Core.Services.Api;

namespace SoSTunnel.Core.Services.Impl
{
    public class ConfigurationService
    {
        public TunnelMode TunnelMode
        {
            get { return Enum.Parse<TunnelMode>(Get("TunnelMode")); }
        }

        public string Get(string key)
        {
            return ConfigurationManager.AppSettings[key];
        }
    }
}
