namespace SoSTunnel
{
    public static class VersionInfo
    {
        public const string C_TunnelVersion = "1.0.4.12";
        public const string C_Company = "Valrilio CZ";
        public const string C_Copyright = "Copyright ©Valrilio 2018";

        public static string GetAsString()
        {
            return string.Format("{0}\r\n{1}\r\n{2}", C_Company, C_TunnelVersion, C_Copyright);
        }
    }
}
