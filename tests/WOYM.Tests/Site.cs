/*
 * xUnit builds one Site for the "site" collection through SiteCollection, before its first test,
 * and disposes it after the last. The constructor finds a free port, starts start.sh with that
 * port and polls "/" until the site answers. Tests then go through Get and Post on one shared
 * HttpClient, and Sqlite runs the sqlite3 shell on a database file.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace WOYM.Tests
{
    // Starts the site with the README's command on a free loopback port; every test class of the "site" collection shares it.
    public sealed class Site : IDisposable
    {
        /// <summary>
        /// Climbs from the test output folder up to the repository root, where start.sh and src are
        /// found.
        /// </summary>
        public static readonly string Root = AppDomain.CurrentDomain.BaseDirectory + "/../../../../../";
        private readonly HttpClient client;
        private readonly Process process;

        public Site()
        {
            // Port 0 makes the system choose a free port, which is released again so that the site
            // can bind it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var start = new ProcessStartInfo("sh", Root + "start.sh") { UseShellExecute = false };
            start.EnvironmentVariables["PORT"] = port.ToString();
            process = Process.Start(start);
            client = new HttpClient { BaseAddress = new Uri("http://127.0.0.1:" + port) };
            for (int i = 0; ; i++)
            {
                // The filter swallows failures only while i is below 60, so after 61 failed tries,
                // about a minute, the exception escapes and the fixture fails.
                try { client.GetAsync("/").Result.EnsureSuccessStatusCode(); return; }
                catch (Exception) when (i < 60) { Thread.Sleep(1000); }
            }
        }

        public static void Sqlite(string database, string command)
        {
            // The whole command goes to sqlite3 as one quoted argument, and the call waits until
            // it has run.
            Process.Start("sqlite3", database + " \"" + command + "\"").WaitForExit();
        }

        public string Get(string path)
        {
            // GetStringAsync throws on a status other than success.
            return client.GetStringAsync(path).Result;
        }

        // Posts a multipart form of name, value pairs; a "file" pair is a file of that name holding its name.
        public string Post(string path, params string[] fields)
        {
            var content = new MultipartFormDataContent();
            // Fields come in name, value pairs, so their count must be even.
            for (int i = 0; i < fields.Length; i += 2)
            {
                var part = new StringContent(fields[i + 1]);
                // For example, "file", "a.png" gives a part named file with the file name a.png
                // and the content "a.png".
                part.Headers.Add("Content-Disposition", "form-data; name=\"" + fields[i] + "\"" + (fields[i] == "file" ? "; filename=\"" + fields[i + 1] + "\"" : ""));
                content.Add(part);
            }
            // Unlike Get, this returns the body whatever the status code.
            return client.PostAsync(path, content).Result.Content.ReadAsStringAsync().Result;
        }

        public void Dispose()
        {
            // kill sends the default signal to the sh process that start.sh runs in, and the
            // fixture then waits for it to exit.
            Process.Start("kill", process.Id.ToString()).WaitForExit();
            process.WaitForExit();
        }
    }

    [CollectionDefinition("site")]
    public class SiteCollection : ICollectionFixture<Site> { }
}
