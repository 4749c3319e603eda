/*
 * A test fixture that copies tests/pages into example/tests, starts example/run under bash with
 * PORT and FCGI_PORT set to ports picked by FreePort, and waits until the root page answers 200.
 * Get and Post then block on HttpClient calls to that site. Dispose kills the started process tree
 * and deletes the copied pages.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;

namespace BLControls.Tests
{
    /// <summary>
    /// Starts the example site with example/run on free ports, with the tests' own pages under
    /// /tests/, and drives it over HTTP as a browser would.
    /// </summary>
    public class Site : IDisposable
    {
        private readonly Process run;
        private readonly string pages;
        public readonly HttpClient Client;

        public Site()
        {
            string root = AppContext.BaseDirectory;
            // Walks up from the build output directory until it finds a folder that contains
            // example/run.
            while (!File.Exists(Path.Combine(root, "example", "run")))
                root = Path.GetDirectoryName(root);
            pages = Path.Combine(root, "example", "tests");
            Directory.CreateDirectory(pages);
            // Overwrites existing copies so that stale test pages are replaced.
            foreach (string page in Directory.GetFiles(Path.Combine(root, "tests", "pages")))
                File.Copy(page, Path.Combine(pages, Path.GetFileName(page)), true);
            int port = FreePort();
            var start = new ProcessStartInfo("bash", "example/run") { WorkingDirectory = root };
            start.Environment["PORT"] = port.ToString();
            start.Environment["FCGI_PORT"] = FreePort().ToString();
            run = Process.Start(start);
            Client = new HttpClient { BaseAddress = new Uri("http://127.0.0.1:" + port + "/") };
            Client.DefaultRequestHeaders.Add("User-Agent", "Mozilla/5.0 (X11; Linux x86_64) Chrome/120.0 Safari/537.36");
            // Polls once a second. A refused connection surfaces from .Result as an
            // AggregateException and is retried. Startup fails if the process has exited or after
            // about 300 tries.
            for (int i = 0; ; i++)
            {
                try
                {
                    if (Client.GetAsync("").Result.StatusCode == HttpStatusCode.OK)
                        break;
                }
                catch (AggregateException) { }
                if (run.HasExited || i >= 300)
                    throw new InvalidOperationException("the example site did not start");
                Thread.Sleep(1000);
            }
        }

        private static int FreePort()
        {
            // Port 0 lets the OS pick a free loopback port, which is read and then released.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public string Get(string path)
        {
            return Client.GetStringAsync(path).Result;
        }

        /// <summary>GETs the page, then posts its form back with the given fields and button.</summary>
        public string Post(string path, params string[] fields)
        {
            var form = new List<KeyValuePair<string, string>>();
            // Copies each hidden field whose name starts with two underscores from the GET
            // response. A field matches only when its name, id and value appear in that order.
            foreach (Match m in Regex.Matches(Get(path), "name=\"(__\\w+)\" id=\"\\w+\" value=\"([^\"]*)\""))
                form.Add(new KeyValuePair<string, string>(m.Groups[1].Value, m.Groups[2].Value));
            foreach (string field in fields)
            {
                // Splits at the first '=' only, so a value may itself contain '='.
                string[] pair = field.Split('=', 2);
                form.Add(new KeyValuePair<string, string>(pair[0], pair[1]));
            }
            return Client.PostAsync(path, new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result;
        }

        public void Dispose()
        {
            // Kills the whole process tree and waits for it to exit before deleting the copied
            // pages.
            run.Kill(true);
            run.WaitForExit();
            Directory.Delete(pages, true);
        }
    }
}
