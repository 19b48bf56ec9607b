/*
 * Starts the FursStub program under mono on a free loopback port and collects its standard output
 * line by line, so tests can wait for the line that shows how the stub handled a request. The
 * constructor sets DAVBLAG_URL before any test runs, so SOAP.Execute in test mode posts to the
 * stub. Mark and WaitForLog share the log list and the from index; both use a lock because output
 * arrives on another thread. The collection definition shares one instance across the FursStub
 * collection, and Dispose kills the stub.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace Security.Tests
{
    /// <summary>Runs stubs/FursStub on a free loopback port; DAVBLAG_URL points the test mode at it.</summary>
    public sealed class FursStubFixture : IDisposable
    {
        readonly Process stub;
        readonly List<string> log = new List<string>();
        int from;

        public FursStubFixture()
        {
            // Port 0 lets the OS pick a free port; the listener is stopped at once so that the
            // stub can bind that port.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/v1/cash_registers";
            free.Stop();
            Environment.SetEnvironmentVariable("DAVBLAG_URL", Url);

            stub = Start("FursStub.exe", Url + "/");
            stub.OutputDataReceived += (sender, e) => { lock (log) if (e.Data != null) log.Add(e.Data); };
            stub.BeginOutputReadLine();
            // Blocks until the stub reports that it is listening, for up to about ten seconds, so
            // the first request does not race the stub's startup.
            WaitForLog("listening");
        }

        public string Url { get; }

        public static Process Start(string program, string arguments)
        {
            var start = new ProcessStartInfo("mono", program + " " + arguments)
            {
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            // MONO_IOMAP=all makes mono tolerate differences in case and path separators in file
            // paths.
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            return Process.Start(start);
        }

        /// <summary>Later calls of WaitForLog see only the lines that the stub prints from now on.</summary>
        public void Mark()
        {
            lock (log) from = log.Count;
        }

        /// <summary>The stub's line that holds all the given parts; it prints one line per request.</summary>
        public string WaitForLog(params string[] parts)
        {
            // The loop makes 100 tries, 100 ms apart, so it waits about ten seconds before timing
            // out.
            for (int i = 0; i < 100; i++)
            {
                lock (log)
                {
                    // LastOrDefault takes the newest matching line after the mark, so a line from
                    // an earlier test cannot match.
                    string line = log.Skip(from).LastOrDefault(l => parts.All(l.Contains));
                    if (line != null) return line;
                }
                Thread.Sleep(100);
            }
            throw new TimeoutException("FursStub printed no line with " + string.Join(", ", parts));
        }

        public void Dispose()
        {
            stub.Kill();
        }
    }

    [CollectionDefinition("FursStub")]
    public class FursStubCollection : ICollectionFixture<FursStubFixture>
    {
    }
}
