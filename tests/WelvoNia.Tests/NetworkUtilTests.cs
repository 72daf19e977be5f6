/*
 * Tests NetworkUtil.SwitchDownloadServer against local HTTP servers that answer every request with
 * a fixed status. StartServer registers each listener so that Dispose can close all of them, which
 * stops their request loops.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using WelvoNia.Common.Utils;
using Xunit;

namespace WelvoNia.Tests
{
    public class NetworkUtilTests : IDisposable
    {
        private readonly List<HttpListener> _listeners = new List<HttpListener>();

        public void Dispose()
        {
            _listeners.ForEach(listener => listener.Close());
        }

        /// <summary>
        /// A server on a free loopback port that answers every request with the given status.
        /// </summary>
        private string StartServer(int statusCode)
        {
            // Port 0 makes the system choose a free port. The probe is stopped at once so that
            // HttpListener can bind that same port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
            probe.Stop();

            var listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            _listeners.Add(listener);
            Task.Run(async () =>
            {
                // Each request is answered with the status alone and no body, until the listener
                // is closed.
                while (listener.IsListening)
                {
                    var context = await listener.GetContextAsync();
                    context.Response.StatusCode = statusCode;
                    context.Response.Close();
                }
            });
            return url;
        }

        [Fact]
        public async Task SwitchDownloadServer_DropsTheFailedServerAndReturnsTheWorkingOne()
        {
            var failing = StartServer(500);
            var working = StartServer(200);
            var servers = new List<string> { failing, working };

            // The list is changed in place: the failed server is removed and the working one is
            // returned.
            Assert.Equal(working, await NetworkUtil.SwitchDownloadServer(failing, servers));
            Assert.Equal(new[] { working }, servers);
        }

        [Fact]
        public async Task SwitchDownloadServer_ThrowsWhenEveryServerFails()
        {
            var failing = StartServer(500);

            // When the only server in the list fails, the call throws an exception whose message
            // starts with "No download server available".
            var error = await Assert.ThrowsAsync<Exception>(
                () => NetworkUtil.SwitchDownloadServer(failing, new List<string> { failing }));
            Assert.StartsWith("No download server available", error.Message);
        }
    }
}
