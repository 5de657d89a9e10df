using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace com.quadeVo.Tests
{
    /// <summary>
    /// One run of the start (dotnet Start.dll DATA SERVER) in a process of its own: the app launched from its
    /// manifest, the given actions typed on its input one a line, and what it printed. A run's data directory is
    /// the phone's; its server directory is the server stand-in's state, which a later run may share.
    /// </summary>
    internal sealed class AppRun
    {
        private static readonly string StartDll = Path.Combine(AppContext.BaseDirectory, "..", "..", "Start", "debug", "Start.dll");

        public AppRun(string dataDirectory = null, string serverDirectory = null)
        {
            DataDirectory = dataDirectory ?? NewDirectory();
            ServerDirectory = serverDirectory ?? NewDirectory();
        }

        public string DataDirectory { get; }

        public string ServerDirectory { get; }

        public int ExitCode { get; private set; }

        public string Output { get; private set; }

        /// <summary>The phone's time zone (TZ), when not the machine's.</summary>
        public string TimeZone { get; set; }

        public static string NewDirectory()
        {
            var directory = Path.Combine(Path.GetTempPath(), "ndf-app-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(directory);
            return directory;
        }

        /// <summary>Starts the server stand-in from its shipped data (the start's data.json), changed as given.</summary>
        public void SeedServer(Action<System.Text.Json.Nodes.JsonNode> change)
        {
            var data = System.Text.Json.Nodes.JsonNode.Parse(File.ReadAllText(Path.Combine(Path.GetDirectoryName(StartDll), "data.json")));
            change(data);
            File.WriteAllText(Path.Combine(ServerDirectory, "state.json"), data.ToJsonString());
        }

        /// <summary>Runs the start with these actions on its input and returns what it printed.</summary>
        public string Run(params string[] actions)
        {
            var start = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false
            };
            start.ArgumentList.Add(Path.GetFullPath(StartDll));
            start.ArgumentList.Add(DataDirectory);
            start.ArgumentList.Add(ServerDirectory);
            if (TimeZone != null)
                start.Environment["TZ"] = TimeZone;
            using (var process = Process.Start(start))
            {
                var output = process.StandardOutput.ReadToEndAsync();
                var errors = process.StandardError.ReadToEndAsync();
                foreach (var action in actions)
                    process.StandardInput.WriteLine(action);
                process.StandardInput.Close();
                if (!process.WaitForExit(300000))
                    process.Kill(true);
                process.WaitForExit();
                ExitCode = process.ExitCode;
                Output = output.Result + errors.Result;
            }
            return Output;
        }

        /// <summary>What the run printed from the first FROM (at or after startAt) up to the next TO after it.</summary>
        public string Between(string from, string to, int startAt = 0)
        {
            var start = Output.IndexOf(from, startAt, StringComparison.Ordinal);
            Assert.True(start >= 0, $"no \"{from}\" in the output");
            var end = Output.IndexOf(to, start + from.Length, StringComparison.Ordinal);
            Assert.True(end >= 0, $"no \"{to}\" after \"{from}\" in the output");
            return Output.Substring(start, end - start);
        }

        /// <summary>The screen lines ("screen: ...") the run printed, in order.</summary>
        public string[] Screens => Output.Split('\n').Where(l => l.StartsWith("screen: ")).Select(l => l.Trim()).ToArray();
    }
}
