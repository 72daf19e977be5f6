/*
 * Caches the settings loaded at construction; SetConfiguration replaces the cache and rewrites
 * appsettings.json in the working directory.
 */
using System.IO;
using Newtonsoft.Json.Linq;
using WelvoNia.Common.Utils;

namespace WelvoNia.Common.Services
{
    public class ConfigurationService
    {
        private JObject _configuration;

        public ConfigurationService()
        {
            // Loading also writes the file back with any defaults filled in.
            _configuration = ConfigurationUtil.GetConfiguration();
        }

        public JObject GetConfiguration()
        {
            return _configuration;
        }

        public void SetConfiguration(JObject config)
        {
            _configuration = config;
            File.WriteAllText("appsettings.json", config.ToString());
        }
    }
}
