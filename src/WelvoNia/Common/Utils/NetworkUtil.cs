/*
 * Finds a reachable download server by sending GET requests and falling back through a list until
 * one succeeds.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace WelvoNia.Common.Utils
{
    public static class NetworkUtil
    {
        public static async Task<string> SwitchDownloadServer(string server, IList<string> servers)
        {
            using var httpClient = new HttpClient();
            try
            {
                using var response = await httpClient.GetAsync(new Uri(server));
                response.EnsureSuccessStatusCode();
            }
            catch (Exception)
            {
                // remove unreachable download server
                servers.Remove(server);
                // Any failure, including a non-success status, removes the server from the
                // caller's list, which is mutated. The call then retries with the first remaining
                // entry, and throws once the list is empty.
                if (servers.Count == 0)
                {
                    throw new Exception("No download server available, check your internet or ask for support.");
                }

                return await SwitchDownloadServer(servers[0], servers);
            }

            return server;
        }
    }
}
