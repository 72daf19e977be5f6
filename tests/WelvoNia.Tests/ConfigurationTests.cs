/*
 * Tests that ConfigurationUtil.GetConfiguration repairs unusable or missing values, keeps valid
 * ones and writes the result back to disk. Also tests that ConfigurationService reads and writes
 * the appsettings.json in the working folder. Each test seeds a detected game and uses its own
 * temporary folder, and Dispose restores the working folder before deleting that temporary folder.
 */
using System;
using System.IO;
using Newtonsoft.Json.Linq;
using WelvoNia.Common.Services;
using WelvoNia.Common.Utils;
using Xunit;

// Several tests change the working folder or the registry, which the whole process shares.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WelvoNia.Tests
{
    public class ConfigurationTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets a fresh GUID-named folder.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        /// <summary>
        /// This is captured at construction so that Dispose can undo the test that switches into
        /// the temporary folder.
        /// </summary>
        private readonly string _workingFolder = Directory.GetCurrentDirectory();

        public ConfigurationTests()
        {
            // The seeded game folder is the value that repairs fall back to when the configured
            // location is unusable or missing.
            GameDetectionTests.SeedGame();
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(_workingFolder);
            Directory.Delete(_folder, true);
        }

        private JObject LoadWritten(string json)
        {
            var path = Path.Combine(_folder, "appsettings.json");
            File.WriteAllText(path, json);
            var config = ConfigurationUtil.GetConfiguration(path);
            // The returned object must equal the file's new contents, so every caller also proves
            // that the repaired configuration was written back.
            Assert.True(JToken.DeepEquals(config, JObject.Parse(File.ReadAllText(path))));
            return config;
        }

        [Fact]
        public void GetConfiguration_RepairsUnusableValuesAndWritesThemBack()
        {
            var config = LoadWritten(
                "{\"LaunchViaSteam\": \"maybe\", \"Path\": {\"GameLocation\": \"/no/such/folder\"}}");

            // "maybe" is not a boolean, so it becomes "false". The absent ActivateLanguageReplace
            // is added as "true", and the nonexistent folder is replaced by the detected game
            // folder.
            Assert.Equal("false", config["LaunchViaSteam"].Value<string>());
            Assert.Equal("true", config["ActivateLanguageReplace"].Value<string>());
            Assert.Equal(GameDetectionTests.GameFolder, config["Path"]["GameLocation"].Value<string>());
        }

        [Fact]
        public void GetConfiguration_KeepsValidValuesAndAGameFolderHoldingTheLauncher()
        {
            // An empty LaunchPad.exe is enough for the folder to be accepted as the game location.
            File.WriteAllText(Path.Combine(_folder, "LaunchPad.exe"), "");
            var json = new JObject
            {
                ["Path"] = new JObject { ["GameLocation"] = _folder },
                ["LaunchViaSteam"] = "True",
                ["ActivateLanguageReplace"] = "false"
            };

            var config = LoadWritten(json.ToString());

            // The result must match the input exactly, so "True" keeps its casing and nothing is
            // added.
            Assert.True(JToken.DeepEquals(json, config));
        }

        [Fact]
        public void GetConfiguration_RepairsAFileWithoutPath()
        {
            var config = LoadWritten("{}");

            Assert.Equal(GameDetectionTests.GameFolder, config["Path"]["GameLocation"].Value<string>());
        }

        [Fact]
        public void ConfigurationService_UsesAppsettingsInTheWorkingFolder()
        {
            // The service is built with no path, so it finds appsettings.json relative to this
            // folder.
            Directory.SetCurrentDirectory(_folder);
            File.WriteAllText("appsettings.json", "{\"Version\": \"1.2.3\"}");

            var service = new ConfigurationService();
            Assert.Equal("1.2.3", service.GetConfiguration()["Version"].Value<string>());

            service.SetConfiguration(new JObject { ["Version"] = "2.0.0" });
            Assert.Equal("2.0.0", JObject.Parse(File.ReadAllText("appsettings.json"))["Version"].Value<string>());
        }
    }
}
