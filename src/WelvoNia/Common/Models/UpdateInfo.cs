/*
 * Holds the result of an update query: whether an update exists and, if so, its file name,
 * version, checksum, mirrors and notes. BuildFromApiData fills all of these from a JSON token.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace WelvoNia.Common.Models
{
    public class UpdateInfo
    {
        public bool IsUpdateAvaliable { get; }

        public UpdateInfo(bool isUpdateAvaliable)
        {
            IsUpdateAvaliable = isUpdateAvaliable;
        }

        public string FileName { get; set; }

        public IEnumerable<string> DownloadUrlList { get; set; }

        public string Version { get; set; }

        public string SHA1 { get; set; }

        public bool IsForceUpdate { get; set; }

        public string Description { get; set; }

        public string CreateDate { get; set; }

        /// <summary>
        /// Non-empty only means the token has child values; its fields are not otherwise validated
        /// here.
        /// </summary>
        public static UpdateInfo BuildFromApiData(JToken responseData)
        {
            // A null or childless token yields IsUpdateAvaliable false and leaves every other
            // property null or false.
            if (responseData == null ||
                !responseData.HasValues)
            {
                return new UpdateInfo(false);
            }

            // These key names must match the response field names exactly, since JObject indexer
            // lookup is case-sensitive.
            return new UpdateInfo(true)
            {
                FileName = responseData["fileName"].Value<string>(),
                Version = responseData["version"].Value<string>(),
                SHA1 = responseData["sha1"].Value<string>(),
                IsForceUpdate = responseData["forceUpdate"].Value<bool>(),
                Description = responseData["description"].Value<string>(),
                CreateDate = responseData["createDate"].Value<string>(),
                DownloadUrlList = responseData["downloadUrlList"].Values<string>(),
            };
        }
    }
}
