/*
 * Static HTTP client for an authentication service that verifies credentials, requests account
 * deletion, acknowledges a deletion and lists pending deletions. Each method reads the key from
 * UNITY_AUTH_API_KEY and sends it as an X-API-Key header. Request bodies are serialized with
 * JsonUtility from private request types, and responses are parsed into matching types. No method
 * throws: a missing key, a non-success status, an unexpected body or an exception becomes an Error
 * string, false or null, and an exception logs only its type name. Every call shares one
 * HttpClient, and only VerifyAsync reads an endpoint override, from UNITY_AUTH_URL.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

public static class NodeAuthService
{
    /// <summary>
    /// One instance is reused by every call; a request running past 10 seconds throws and is
    /// reported through the caller's catch block as service unavailable.
    /// </summary>
    private static readonly HttpClient Client = new HttpClient
    {
        Timeout = TimeSpan.FromSeconds(10),
    };

    /// <summary>
    /// Used by VerifyAsync when UNITY_AUTH_URL is unset or whitespace; RequestDeletionAsync always
    /// uses DeleteUrl.
    /// </summary>
    private const string DefaultUrl = "https://auth.example/api/internal/auth/verify";
    private const string DeleteUrl = "https://auth.example/api/internal/auth/delete";

    /// <summary>
    /// Success is set only together with a non-empty AccountId; in every other case Error holds a
    /// message suited to showing the user.
    /// </summary>
    public struct Result
    {
        public bool Success;
        public string AccountId;
        public string Error;
    }

    /// <summary>
    /// Success is set only when the service echoed the request's account and operation and reported
    /// the deletion as pending.
    /// </summary>
    public struct DeleteResult
    {
        public bool Success;
        public string AccountId;
        public string OperationId;
        public string Error;
    }

    /// <summary>
    /// Field names are lowercase because JsonUtility maps public fields to JSON keys by their exact
    /// names.
    /// </summary>
    [Serializable]
    private class VerifyRequest { public string username; public string password; }
    [Serializable]
    private class VerifyResponse { public bool success; public string accountId; }
    [Serializable]
    private class DeleteRequest { public string username; public string password; public string operationId; }
    [Serializable]
    private class DeleteResponse { public bool success; public string accountId; public string operationId; public string status; }
    [Serializable]
    private class DeleteAckRequest { public string accountId; public string operationId; }
    [Serializable]
    private class DeleteAckResponse { public bool success; }
    /// <summary>
    /// Public because GetPendingDeletionsAsync returns an array of these to callers.
    /// </summary>
    [Serializable]
    public class PendingDeletion { public string operationId; public string accountId; }
    [Serializable]
    private class PendingDeletionsResponse { public PendingDeletion[] deletions; }

    public static async Task<Result> VerifyAsync(string username, string password)
    {
        var apiKey = Environment.GetEnvironmentVariable("UNITY_AUTH_API_KEY");
        var url = Environment.GetEnvironmentVariable("UNITY_AUTH_URL");
        if (string.IsNullOrWhiteSpace(apiKey))
            return new Result { Error = "Server authentication not configured" };
        if (string.IsNullOrWhiteSpace(url)) url = DefaultUrl;
        if (!url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            return new Result { Error = "Authentication endpoint must use HTTPS" };

        try
        {
            var json = JsonUtility.ToJson(new VerifyRequest { username = username, password = password });
            using var request = new HttpRequestMessage(HttpMethod.Post, url);
            request.Headers.TryAddWithoutValidation("X-API-Key", apiKey);
            request.Content = new StringContent(json, Encoding.UTF8, "application/json");
            using var response = await Client.SendAsync(request).ConfigureAwait(false);
            // A 401 maps to "Invalid credentials"; any other non-2xx status, such as 500, maps to
            // "Authentication service unavailable".
            if (!response.IsSuccessStatusCode)
            {
                return new Result
                {
                    Error = response.StatusCode == System.Net.HttpStatusCode.Unauthorized
                        ? "Invalid credentials"
                        : "Authentication service unavailable",
                };
            }

            var body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            var parsed = JsonUtility.FromJson<VerifyResponse>(body);
            // A 2xx reply still fails unless it has success true and a non-empty accountId; for
            // example {"success":false} yields "Invalid credentials".
            return parsed != null && parsed.success && !string.IsNullOrEmpty(parsed.accountId)
                ? new Result { Success = true, AccountId = parsed.accountId }
                : new Result { Error = "Invalid credentials" };
        }
        catch (Exception exception)
        {
            Debug.LogWarning("[AUTH] Node request failed: " + exception.GetType().Name);
            return new Result { Error = "Authentication service unavailable" };
        }
    }

    public static async Task<DeleteResult> RequestDeletionAsync(
        string username,
        string password,
        string operationId)
    {
        var apiKey = Environment.GetEnvironmentVariable("UNITY_AUTH_API_KEY");
        if (string.IsNullOrWhiteSpace(apiKey))
            return new DeleteResult { Error = "Server authentication not configured" };
        // The operation ID must parse as a GUID; otherwise the method returns before any network
        // call.
        if (!Guid.TryParse(operationId, out _))
            return new DeleteResult { Error = "Invalid deletion operation ID" };

        try
        {
            var json = JsonUtility.ToJson(new DeleteRequest
            {
                username = username,
                password = password,
                operationId = operationId,
            });
            using var request = new HttpRequestMessage(HttpMethod.Post, DeleteUrl);
            request.Headers.TryAddWithoutValidation("X-API-Key", apiKey);
            request.Content = new StringContent(json, Encoding.UTF8, "application/json");
            using var response = await Client.SendAsync(request).ConfigureAwait(false);
            if (!response.IsSuccessStatusCode)
            {
                return new DeleteResult
                {
                    Error = response.StatusCode == System.Net.HttpStatusCode.Unauthorized
                        ? "Invalid credentials"
                        : "Account deletion request failed",
                };
            }

            var body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            var parsed = JsonUtility.FromJson<DeleteResponse>(body);
            // Success from the service is not enough: accountId must equal the username sent,
            // operationId must match, and status must be exactly "pending"; for example, status
            // "completed" yields "Invalid deletion response".
            if (parsed == null || !parsed.success
                || parsed.accountId != username
                || parsed.operationId != operationId
                || parsed.status != "pending")
            {
                return new DeleteResult { Error = "Invalid deletion response" };
            }

            return new DeleteResult
            {
                Success = true,
                AccountId = parsed.accountId,
                OperationId = parsed.operationId,
            };
        }
        catch (Exception exception)
        {
            Debug.LogWarning("[AUTH] Account deletion request failed: " + exception.GetType().Name);
            return new DeleteResult { Error = "Account deletion service unavailable" };
        }
    }

    /// <summary>
    /// Returns true only for a 2xx reply whose body parses with success true; a missing key, a
    /// blank account, a non-GUID operation ID or an exception all give false.
    /// </summary>
    public static async Task<bool> AcknowledgeDeletionAsync(string accountId, string operationId)
    {
        var apiKey = Environment.GetEnvironmentVariable("UNITY_AUTH_API_KEY");
        if (string.IsNullOrWhiteSpace(apiKey) || string.IsNullOrWhiteSpace(accountId) ||
            !Guid.TryParse(operationId, out _))
            return false;

        try
        {
            var json = JsonUtility.ToJson(new DeleteAckRequest { accountId = accountId, operationId = operationId });
            using var request = new HttpRequestMessage(
                HttpMethod.Post,
                "https://auth.example/api/internal/auth/deletions/ack");
            request.Headers.TryAddWithoutValidation("X-API-Key", apiKey);
            request.Content = new StringContent(json, Encoding.UTF8, "application/json");
            using var response = await Client.SendAsync(request).ConfigureAwait(false);
            if (!response.IsSuccessStatusCode) return false;
            var parsed = JsonUtility.FromJson<DeleteAckResponse>(
                await response.Content.ReadAsStringAsync().ConfigureAwait(false));
            return parsed != null && parsed.success;
        }
        catch (Exception exception)
        {
            Debug.LogWarning("[AUTH] Deletion ACK failed: " + exception.GetType().Name);
            return false;
        }
    }

    /// <summary>
    /// Null means failure (no key, non-2xx status or an exception), while an empty array means a
    /// successful call that returned no deletions.
    /// </summary>
    public static async Task<PendingDeletion[]> GetPendingDeletionsAsync()
    {
        var apiKey = Environment.GetEnvironmentVariable("UNITY_AUTH_API_KEY");
        if (string.IsNullOrWhiteSpace(apiKey)) return null;

        try
        {
            using var request = new HttpRequestMessage(
                HttpMethod.Get,
                "https://auth.example/api/internal/auth/deletions/pending");
            request.Headers.TryAddWithoutValidation("X-API-Key", apiKey);
            using var response = await Client.SendAsync(request).ConfigureAwait(false);
            if (!response.IsSuccessStatusCode) return null;
            var parsed = JsonUtility.FromJson<PendingDeletionsResponse>(
                await response.Content.ReadAsStringAsync().ConfigureAwait(false));
            // A body that parses to null or lacks deletions becomes an empty array, so callers
            // only need to check for null.
            return parsed?.deletions ?? Array.Empty<PendingDeletion>();
        }
        catch (Exception exception)
        {
            Debug.LogWarning("[AUTH] Pending deletions request failed: " + exception.GetType().Name);
            return null;
        }
    }
}
