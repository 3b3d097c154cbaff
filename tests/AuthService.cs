using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Starts the account service's stand-in once for the test run (stubs/AuthService/start.sh), with a
/// fresh state and the key the game server reads; one already running is used as it is. The one
/// started here is stopped when the run ends, so the next run starts fresh again.
/// </summary>
static class AuthService
{
    static readonly Lazy<bool> s_Started = new Lazy<bool>(Start);

    public static void EnsureStarted() => _ = s_Started.Value;

    static bool Start()
    {
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("UNITY_AUTH_API_KEY")))
            Environment.SetEnvironmentVariable("UNITY_AUTH_API_KEY", "local-dev-key");
        Environment.SetEnvironmentVariable("AUTH_SERVICE_STATE_DIR",
            Path.Combine(Path.GetTempPath(), "auth-tests-" + Guid.NewGuid().ToString("N")));
        var script = Path.Combine(Application.dataPath, "..", "stubs", "AuthService", "start.sh");
        using var start = Process.Start(new ProcessStartInfo("bash", script) { RedirectStandardOutput = true });
        var output = start.StandardOutput.ReadToEnd();
        start.WaitForExit();
        if (start.ExitCode != 0) throw new InvalidOperationException(output);
        var started = Regex.Match(output, @"started \(pid (\d+)\)");
        if (started.Success)
            AppDomain.CurrentDomain.ProcessExit += (_, _) => Process.GetProcessById(int.Parse(started.Groups[1].Value)).Kill();
        return true;
    }
}
