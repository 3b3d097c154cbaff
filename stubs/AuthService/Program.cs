// Stand-in for the outside account service that NodeAuthService calls over HTTPS.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json;
using Isopoh.Cryptography.Argon2;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

/// <summary>
/// Answers the four calls NodeAuthService makes. Passwords are checked against the users.json the
/// game's login reads, which is never written; pending and acknowledged deletions live in a state
/// file outside the repo, so they survive a restart.
/// </summary>
public static class Program
{
    /// <summary>Request bodies; the web JSON defaults bind NodeAuthService's camelCase keys.</summary>
    public sealed class Credentials
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public string OperationId { get; set; }
    }

    public sealed class Deletion
    {
        public string OperationId { get; set; }
        public string AccountId { get; set; }
    }

    sealed class State
    {
        public List<Deletion> Pending { get; set; } = new List<Deletion>();
        /// <summary>Lowercased usernames whose deletion was acknowledged.</summary>
        public List<string> Deleted { get; set; } = new List<string>();
    }

    sealed class UserData
    {
        public string Username { get; set; }
        public string PasswordHash { get; set; }
    }

    sealed class UserDatabase
    {
        public List<UserData> Users { get; set; } = new List<UserData>();
    }

    static readonly JsonSerializerOptions Json = new JsonSerializerOptions(JsonSerializerDefaults.Web);
    static readonly object StateLock = new object();
    static byte[] s_ApiKey;
    static string s_UsersPath, s_StatePath;
    static State s_State;

    public static int Main(string[] args)
    {
        var apiKey = Environment.GetEnvironmentVariable("UNITY_AUTH_API_KEY");
        if (string.IsNullOrWhiteSpace(apiKey))
        {
            Console.Error.WriteLine("[AUTH SERVICE] UNITY_AUTH_API_KEY is not set; not starting.");
            return 1;
        }
        s_ApiKey = Encoding.UTF8.GetBytes(apiKey);

        var root = FindRepoRoot();
        var dataPath = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
        s_UsersPath = Path.Combine(
            string.IsNullOrEmpty(dataPath) ? Path.Combine(root, "Assets") : Path.GetFullPath(dataPath),
            "users.json");
        var stateDir = Environment.GetEnvironmentVariable("AUTH_SERVICE_STATE_DIR");
        if (string.IsNullOrEmpty(stateDir)) stateDir = "/tmp/auth-service-state";
        Directory.CreateDirectory(stateDir);
        s_StatePath = Path.Combine(stateDir, "state.json");
        s_State = File.Exists(s_StatePath)
            ? JsonSerializer.Deserialize<State>(File.ReadAllText(s_StatePath), Json) ?? new State()
            : new State();

        var certs = Path.Combine(root, "stubs", "AuthService", "certs");
        var certificate = X509Certificate2.CreateFromPemFile(
            Path.Combine(certs, "auth.pem"), Path.Combine(certs, "auth-key.pem"));

        var builder = WebApplication.CreateBuilder(args);
        builder.Logging.ClearProviders();
        builder.WebHost.ConfigureKestrel(kestrel =>
            kestrel.Listen(IPAddress.Loopback, 443, listen => listen.UseHttps(certificate)));
        var app = builder.Build();

        // Every request needs the key, unknown paths included. One log line per request, never
        // with the password.
        app.Use(async (context, next) =>
        {
            var given = Encoding.UTF8.GetBytes(context.Request.Headers["X-API-Key"].ToString());
            if (CryptographicOperations.FixedTimeEquals(given, s_ApiKey))
            {
                await next(context);
            }
            else
            {
                context.Items["outcome"] = "missing or wrong API key";
                context.Response.StatusCode = StatusCodes.Status401Unauthorized;
                await context.Response.WriteAsJsonAsync(new { success = false, error = "Unauthorized" });
            }
            Console.WriteLine($"[AUTH SERVICE] {context.Request.Method} {context.Request.Path} -> " +
                $"{context.Response.StatusCode} {context.Items["outcome"] ?? "not handled"}");
        });

        app.MapPost("/api/internal/auth/verify", (Credentials body, HttpContext context) =>
        {
            if (body == null || !CheckPassword(body.Username, body.Password))
                return Refuse(context, new { success = false, error = "Invalid credentials" });
            context.Items["outcome"] = "verified " + body.Username;
            return Results.Json(new { success = true, accountId = body.Username });
        });

        // NodeAuthService accepts a deletion only if accountId echoes the username it sent, the
        // operationId is its own and status is "pending".
        app.MapPost("/api/internal/auth/delete", (Credentials body, HttpContext context) =>
        {
            if (body == null || !CheckPassword(body.Username, body.Password))
                return Refuse(context, new { success = false, status = "rejected", error = "Invalid credentials" });
            var operationId = string.IsNullOrEmpty(body.OperationId)
                ? Guid.NewGuid().ToString("D")
                : body.OperationId;
            lock (StateLock)
            {
                // One pending deletion per account: a newer request replaces an older one.
                s_State.Pending.RemoveAll(d => SameAccount(d.AccountId, body.Username));
                s_State.Pending.Add(new Deletion { OperationId = operationId, AccountId = body.Username });
                SaveState();
            }
            context.Items["outcome"] = $"pending {body.Username} {operationId}";
            return Results.Json(new { success = true, accountId = body.Username, operationId, status = "pending" });
        });

        app.MapPost("/api/internal/auth/deletions/ack", (Deletion body, HttpContext context) =>
        {
            lock (StateLock)
            {
                var index = body == null ? -1 : s_State.Pending.FindIndex(d =>
                    d.AccountId == body.AccountId && d.OperationId == body.OperationId);
                if (index >= 0)
                {
                    s_State.Pending.RemoveAt(index);
                    var lowered = body.AccountId.ToLowerInvariant();
                    if (!s_State.Deleted.Contains(lowered)) s_State.Deleted.Add(lowered);
                    SaveState();
                    context.Items["outcome"] = "acknowledged " + body.AccountId;
                    return Results.Json(new { success = true });
                }
                // The game retries an ACK whose answer it lost; an account already deleted confirms.
                if (body?.AccountId != null && s_State.Deleted.Contains(body.AccountId.ToLowerInvariant()))
                {
                    context.Items["outcome"] = "already acknowledged " + body.AccountId;
                    return Results.Json(new { success = true });
                }
            }
            context.Items["outcome"] = "no such pending deletion";
            return Results.Json(new { success = false }, statusCode: StatusCodes.Status404NotFound);
        });

        app.MapGet("/api/internal/auth/deletions/pending", (HttpContext context) =>
        {
            Deletion[] pending;
            lock (StateLock) pending = s_State.Pending.ToArray();
            context.Items["outcome"] = pending.Length + " pending";
            return Results.Json(new { deletions = pending });
        });

        Console.WriteLine($"[AUTH SERVICE] https://127.0.0.1:443, users {s_UsersPath}, state {s_StatePath}");
        app.Run();
        return 0;
    }

    /// <summary>NodeAuthService reads only 401 as "Invalid credentials"; other errors read as an outage.</summary>
    static IResult Refuse(HttpContext context, object answer)
    {
        context.Items["outcome"] = "invalid credentials";
        return Results.Json(answer, statusCode: StatusCodes.Status401Unauthorized);
    }

    static bool SameAccount(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

    /// <summary>The check ServerAuthService.VerifyCredentials makes, on a fresh read of users.json.</summary>
    static bool CheckPassword(string username, string password)
    {
        if (string.IsNullOrWhiteSpace(username) || string.IsNullOrEmpty(password)) return false;
        lock (StateLock)
        {
            if (s_State.Deleted.Contains(username.ToLowerInvariant())) return false;
        }
        try
        {
            if (!File.Exists(s_UsersPath)) return false;
            var database = JsonSerializer.Deserialize<UserDatabase>(File.ReadAllText(s_UsersPath), Json);
            var user = database?.Users?.FirstOrDefault(u => SameAccount(u.Username, username));
            if (user == null || string.IsNullOrEmpty(user.PasswordHash) ||
                !user.PasswordHash.StartsWith("$argon2id$"))
                return false;

            var parts = user.PasswordHash.Split('$');
            var saltB64 = parts[4].PadRight((parts[4].Length + 3) / 4 * 4, '=');
            var config = new Argon2Config
            {
                Type = Argon2Type.HybridAddressing,
                Version = Argon2Version.Nineteen,
                TimeCost = 2,
                MemoryCost = 19456,
                Lanes = 1,
                Threads = 1,
                Password = Encoding.UTF8.GetBytes(password),
                Salt = Convert.FromBase64String(saltB64),
            };
            var computed = Argon2.Hash(config).Split('$');
            var computedHash = Convert.FromBase64String(computed[5].PadRight(44, '='));
            var storedHash = Convert.FromBase64String(parts[5].PadRight(44, '='));
            return computedHash.Length == storedHash.Length &&
                CryptographicOperations.FixedTimeEquals(computedHash, storedHash);
        }
        catch (Exception e)
        {
            Console.WriteLine("[AUTH SERVICE] password check failed: " + e.GetType().Name);
            return false;
        }
    }

    /// <summary>Writes a temp file and moves it over, so a failed write keeps the old state.</summary>
    static void SaveState()
    {
        var tmp = s_StatePath + ".tmp";
        File.WriteAllText(tmp, JsonSerializer.Serialize(s_State, Json));
        File.Move(tmp, s_StatePath, true);
    }

    /// <summary>The folder holding Assembly-CSharp.csproj, found walking up as Application.dataPath does.</summary>
    static string FindRepoRoot()
    {
        foreach (var start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
            for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                if (File.Exists(Path.Combine(dir.FullName, "Assembly-CSharp.csproj")))
                    return dir.FullName;
        return Directory.GetCurrentDirectory();
    }
}
