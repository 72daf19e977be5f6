/*
 * Tests GameLanguageModel's list of translation files and how UpdateInfo.BuildFromApiData maps an
 * API JSON object onto its fields.
 */
using System;
using Newtonsoft.Json.Linq;
using WelvoNia.Common.Models;
using Xunit;

namespace WelvoNia.Tests
{
    public class ModelTests
    {
        [Fact]
        public void GetTranslateFilename_ListsTheFilesOfKnownLanguagesOnly()
        {
            // Each known language lists its own data file first, followed by zh_cn_data. An
            // unknown language gives null rather than an empty list.
            Assert.Equal(new[] { "zh_Hans_data", "zh_cn_data" }, new GameLanguageModel("zh_Hans").GetTranslateFilename());
            Assert.Equal(new[] { "zh_Hant_data", "zh_cn_data" }, new GameLanguageModel("zh_Hant").GetTranslateFilename());
            Assert.Null(new GameLanguageModel("en_US").GetTranslateFilename());
        }

        [Fact]
        public void BuildFromApiData_ReadsEveryField()
        {
            var data = JObject.Parse(@"{
                ""fileName"": ""client.zip"", ""version"": ""1.0.1"", ""sha1"": ""a9993e"",
                ""forceUpdate"": true, ""description"": ""fixes"", ""createDate"": ""2026-12-01"",
                ""downloadUrlList"": [""http://127.0.0.1/a"", ""http://127.0.0.1/b""]}");

            // With every field present, the result reports that an update is available.
            var info = UpdateInfo.BuildFromApiData(data);

            Assert.True(info.IsUpdateAvaliable);
            // Comparing tuples checks all six scalar fields in one assertion.
            Assert.Equal(("client.zip", "1.0.1", "a9993e", true, "fixes", "2026-12-01"),
                (info.FileName, info.Version, info.SHA1, info.IsForceUpdate, info.Description, info.CreateDate));
            Assert.Equal(new[] { "http://127.0.0.1/a", "http://127.0.0.1/b" }, info.DownloadUrlList);
        }

        [Fact]
        public void BuildFromApiData_MeansNoUpdateForNoDataAndThrowsOnAMissingField()
        {
            // Both null and an empty object mean no update. An object with only some of the fields
            // throws ArgumentNullException instead.
            Assert.False(UpdateInfo.BuildFromApiData(null).IsUpdateAvaliable);
            Assert.False(UpdateInfo.BuildFromApiData(new JObject()).IsUpdateAvaliable);
            Assert.Throws<ArgumentNullException>(() => UpdateInfo.BuildFromApiData(JObject.Parse("{\"fileName\": \"client.zip\"}")));
        }
    }
}
