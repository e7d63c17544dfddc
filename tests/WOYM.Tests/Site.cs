using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace WOYM.Tests
{
    // Starts the site with the README's command on a free loopback port; every test class shares it.
    public sealed class Site : IDisposable
    {
        public static readonly string Root = FindRoot(AppDomain.CurrentDomain.BaseDirectory);
        public readonly HttpClient Client;
        private readonly Process process;

        public Site()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var start = new ProcessStartInfo("sh", Path.Combine(Root, "start.sh")) { UseShellExecute = false };
            start.EnvironmentVariables["PORT"] = port.ToString();
            process = Process.Start(start);
            Client = new HttpClient { BaseAddress = new Uri("http://127.0.0.1:" + port), Timeout = TimeSpan.FromMinutes(2) };
            for (int i = 0; ; i++)
            {
                try { Client.GetAsync("/").Result.EnsureSuccessStatusCode(); return; }
                catch (Exception) when (i < 60) { Thread.Sleep(1000); }
            }
        }

        public string Get(string path)
        {
            return Client.GetStringAsync(path).Result;
        }

        public void Dispose()
        {
            Process.Start("kill", process.Id.ToString()).WaitForExit();
            process.WaitForExit();
        }

        private static string FindRoot(string folder)
        {
            return File.Exists(Path.Combine(folder, "start.sh")) ? folder : FindRoot(Path.GetDirectoryName(folder.TrimEnd('/')));
        }
    }

    [CollectionDefinition("site")]
    public class SiteCollection : ICollectionFixture<Site> { }
}
