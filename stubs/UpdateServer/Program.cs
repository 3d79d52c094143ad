/*
 * Stand-in for the plug-in maker's update server, which can't be had here. It serves a releases
 * folder on 127.0.0.1, as the plug-in's VersionChecker asks it:
 *
 *   UpdateServer.exe <port> <releases folder>
 *
 * The folder holds <plugin>/<version>.zip; a beta release is <plugin>/<version>-beta.zip.
 *   GET /api/version?plugin=<plugin>&corever=<version>[&preminor=true]
 *       {"version": "<newest version>"}, betas only with preminor; 404 for an unknown plug-in
 *   GET /releases/download/<plugin>/<version>
 *       that release's zip; 404 when there is none
 * Point the plug-in at it with EVALUATOR_API_URL=http://127.0.0.1:<port>/api/version and
 * EVALUATOR_SITE_URL=http://127.0.0.1:<port>.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UpdateServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var server = new ReleaseServer(int.Parse(args[0]), args[1]);
            server.Start();
            Console.WriteLine($"Serving {Path.GetFullPath(args[1])} on http://127.0.0.1:{args[0]}/");
            Thread.Sleep(Timeout.Infinite);
        }
    }

    public class ReleaseServer
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string releasesFolder;

        public ReleaseServer(int port, string releases)
        {
            releasesFolder = releases;
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        }

        public void Start()
        {
            listener.Start();
            Task.Run(Serve);
        }

        public void Stop()
        {
            listener.Stop();
        }

        private async Task Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                Answer(context);
            }
        }

        private void Answer(HttpListenerContext context)
        {
            string[] path = context.Request.Url.AbsolutePath.Trim('/').Split('/');
            var query = context.Request.QueryString;
            string file = null;
            byte[] body = Encoding.UTF8.GetBytes("error");
            context.Response.StatusCode = 404;
            if (path.Length == 2 && path[0] == "api" && path[1] == "version")
            {
                var newest = Releases(query["plugin"]).Where(release => query["preminor"] == "true" || !release.Beta)
                    .OrderByDescending(release => new Version(release.Version)).FirstOrDefault();
                if (newest.Version != null)
                {
                    body = Encoding.UTF8.GetBytes($"{{\"version\": \"{newest.Version}\"}}");
                    context.Response.ContentType = "application/json";
                    context.Response.StatusCode = 200;
                }
            }
            else if (path.Length == 4 && path[0] == "releases" && path[1] == "download")
            {
                file = Releases(path[2]).FirstOrDefault(release => release.Version == path[3]).File;
                if (file != null)
                {
                    body = File.ReadAllBytes(file);
                    context.Response.ContentType = "application/zip";
                    context.Response.StatusCode = 200;
                }
            }
            Console.WriteLine($"{context.Request.HttpMethod} {context.Request.Url.PathAndQuery} -> {context.Response.StatusCode}");
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        /// <summary>
        /// The plug-in's releases: version text, beta or not, and the zip file.
        /// </summary>
        private IEnumerable<(string Version, bool Beta, string File)> Releases(string plugin)
        {
            string folder = Path.Combine(releasesFolder, plugin ?? "");
            if (!Directory.Exists(folder))
                return Enumerable.Empty<(string, bool, string)>();
            return Directory.GetFiles(folder, "*.zip").Select(file => Path.GetFileNameWithoutExtension(file))
                .Select(name => (name.Replace("-beta", ""), name.EndsWith("-beta"), Path.Combine(folder, name + ".zip")))
                .Where(release => Version.TryParse(release.Item1, out _));
        }
    }
}
