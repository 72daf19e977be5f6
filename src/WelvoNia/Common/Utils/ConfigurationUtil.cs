/*
 * Loads settings JSON from appsettings.json or a given path, repairs missing or invalid entries in
 * place, and writes the repaired object back before returning it. The three repair steps all
 * mutate the same JObject. Parsing throws if the file is absent or does not hold a JSON object.
 */
using System.IO;
using Newtonsoft.Json.Linq;
using WelvoNia.Common.Models;

namespace WelvoNia.Common.Utils
{
    public static class ConfigurationUtil
    {
        public static JObject GetConfiguration()
        {
            var parseConfig = postCheck(JObject.Parse(File.ReadAllText("appsettings.json")));
            // Writing back persists the defaults added by postCheck, so the file on disk matches
            // what callers receive.
            SetConfiguration(parseConfig);
            return parseConfig;
        }

        public static JObject GetConfiguration(string configFilePath)
        {
            var parseConfig = postCheck(JObject.Parse(File.ReadAllText(configFilePath)));
            SetConfiguration(parseConfig, configFilePath);
            return parseConfig;
        }

        public static void SetConfiguration(JObject config)
        {
            File.WriteAllText("appsettings.json", config.ToString());
        }

        public static void SetConfiguration(JObject config, string configFilePath)
        {
            File.WriteAllText(configFilePath, config.ToString());
        }

        private static JObject postCheck(JObject parseConfig)
        {
            checkLaunchViaSteam(parseConfig);
            checkGameLocation(parseConfig);
            checkActivateLanguageReplace(parseConfig);
            return parseConfig;
        }

        private static void checkGameLocation(JObject parseConfig)
        {
            string configGameLocation;
            try
            {
                // A missing Path section makes the second indexer run on null and throw. The catch
                // turns that into an empty location, which forces the fallback below.
                configGameLocation = parseConfig["Path"]["GameLocation"].ToString();
            }
            catch (System.Exception)
            {
                configGameLocation = "";
            }

            var gameLaunchPathInConfig = configGameLocation + "\\LaunchPad.exe";

            if (!Directory.Exists(configGameLocation) || !File.Exists(gameLaunchPathInConfig))
            {
                (parseConfig["Path"] ??= new JObject())["GameLocation"] = GameInfoModel.GameLocation;
            }
        }

        private static void checkLaunchViaSteam(JObject parseConfig)
        {
            string configLaunchViaSteam;
            try
            {
                configLaunchViaSteam = parseConfig["LaunchViaSteam"].ToString();
            }
            catch (System.Exception)
            {
                configLaunchViaSteam = "";
            }

            // Any value other than true or false (case-insensitive), including a missing key, is
            // replaced. The default is stored as a string, not a JSON boolean.
            if (!bool.TryParse(configLaunchViaSteam, out _))
            {
                parseConfig["LaunchViaSteam"] = "false";
            }
        }

        private static void checkActivateLanguageReplace(JObject parseConfig)
        {
            string configActivateLanguageReplace;
            try
            {
                configActivateLanguageReplace = parseConfig["ActivateLanguageReplace"].ToString();
            }
            catch (System.Exception)
            {
                configActivateLanguageReplace = "";
            }

            if (!bool.TryParse(configActivateLanguageReplace, out _))
            {
                // Same rule as the launch flag, except that the default here is true.
                parseConfig["ActivateLanguageReplace"] = "true";
            }
        }
    }
}
