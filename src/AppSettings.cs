using System.Configuration;

namespace GARVOZA.WCS
{
    /// <summary>The program's settings (appSettings of App.config).</summary>
    public static class AppSettings
    {
        public static string GetValue(string key)
        {
            return ConfigurationManager.AppSettings[key];
        }
    }
}
