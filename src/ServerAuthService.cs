/*
 * Keeps a user list read from users.json in the application data folder and checks logins against
 * the Argon2id hashes stored there. All access to the in-memory database goes through one lock. C#
 * locks are reentrant, so Initialize can call ReloadDatabase, and DeleteAccount can call
 * VerifyCredentials, while already holding it. Loading is lazy: VerifyCredentials calls
 * Initialize, which reads the file only the first time. A missing or unreadable file leaves an
 * empty user list, so every login then fails.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Isopoh.Cryptography.Argon2;

[Serializable]
public class UserData
{
    public string username;
    public string passwordHash;
}

[Serializable]
public class UserDatabase
{
    public System.Collections.Generic.List<UserData> users = new System.Collections.Generic.List<UserData>();
}

public static class ServerAuthService
{
    static readonly string dbPath = Path.Combine(
        Application.dataPath, "users.json");

    static readonly object dbLock = new object();
    /// <summary>
    /// Null until the first load; every path through ReloadDatabase then assigns it, so it is only
    /// ever replaced afterwards.
    /// </summary>
    static UserDatabase database;

    public static void Initialize()
    {
        lock (dbLock)
        {
            if (database != null) return;
            ReloadDatabase();
        }
    }

    public static void ReloadDatabase()
    {
        lock (dbLock)
        {
            if (!File.Exists(dbPath))
            {
                Debug.LogError($"[AUTH LOCAL] Missing users.json: {dbPath}");
                database = new UserDatabase();
                return;
            }

            try
            {
                var loaded = JsonUtility.FromJson<UserDatabase>(File.ReadAllText(dbPath));
                // A null result or a null list counts as a corrupt file: the catch below logs it
                // and installs an empty database.
                if (loaded == null || loaded.users == null) throw new InvalidDataException("Invalid users.json");
                database = loaded;
            }
            catch (Exception e)
            {
                Debug.LogError($"[AUTH LOCAL] Cannot load users.json: {e.Message}");
                database = new UserDatabase();
            }
        }
    }

    /// <summary>
    /// Returns true if credentials are valid.
    /// </summary>
    public static bool VerifyCredentials(string username, string password, out string error)
    {
        error = "";
        Initialize();

        lock (dbLock)
        {
            if (database == null || database.users == null)
            {
                error = "Database not loaded";
                return false;
            }
            // Names match ordinally, ignoring case; if entries differ only by case, the first one
            // in the list wins.
            var user = database.users.Find(u => string.Equals(u.username, username, StringComparison.OrdinalIgnoreCase));
            // Must be Argon2id — plaintext passwords are not accepted.
            if (user == null || string.IsNullOrEmpty(user.passwordHash) ||
                !user.passwordHash.StartsWith("$argon2id$"))
            {
                error = "Invalid credentials";
                return false;
            }
            try
            {
                // Splitting on '$' yields an empty first field, so index 4 is the salt and index 5
                // the hash.
                var parts = user.passwordHash.Split('$');
                string saltB64 = parts[4]; // "$argon2id$v=19$m=XXXXX,t=X,p=X$SALT$HASH"
                // Rounds the length up to a multiple of four: a 22-character salt becomes (22 + 3)
                // / 4 * 4 = 24 characters with two '=' added, as Convert.FromBase64String
                // requires.
                saltB64 = saltB64.PadRight((saltB64.Length + 3) / 4 * 4, '='); // valida base64 standard con padding
                // These cost settings are fixed here and not read from the stored parameter field,
                // so a stored hash matches only if it was made with the same settings and salt.
                var config = new Argon2Config
                {
                    Type = Argon2Type.HybridAddressing,
                    Version = Argon2Version.Nineteen,
                    TimeCost = 2,
                    MemoryCost = 19456,
                    Lanes = 1,
                    Threads = 1,
                    Password = Encoding.UTF8.GetBytes(password),
                    Salt = Convert.FromBase64String(saltB64) // ✅ Dynamically loaded salt
                };
                string computed = Argon2.Hash(config);
                var computedParts = computed.Split('$');
                // Both hash fields are padded with '=' to 44 characters before decoding; a field
                // that is already 44 or longer is left as is.
                var computedHash = Convert.FromBase64String(computedParts[5].PadRight(44, '='));
                var storedHash = Convert.FromBase64String(parts[5].PadRight(44, '='));
                // FixedTimeEquals takes the same time wherever the bytes differ, so the reply time
                // does not reveal how close a password came.
                if (computedHash.Length != storedHash.Length ||
                    !CryptographicOperations.FixedTimeEquals(computedHash, storedHash))
                {
                    error = "Invalid credentials";
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                // A malformed stored hash, such as one with fewer than six fields or invalid
                // base64, ends up here and is reported with a generic error.
                Debug.LogError($"[AUTH] Argon2id: {e.Message}");
                error = "Authentication error";
                return false;
            }
        }
    }

    public static bool DeleteAccount(string username, string password, out string error)
    {
        error = "";
        // A wrong password returns before the file is reread or the lock is held.
        if (!VerifyCredentials(username, password, out error))
        {
            return false;
        }

        lock (dbLock)
        {
            try
            {
                // Rereads the file and verifies again under the lock, so the removal and the
                // password check both act on the file's current contents.
                ReloadDatabase();
                if (!VerifyCredentials(username, password, out error))
                {
                    return false;
                }

                var index = database.users.FindIndex(u =>
                    string.Equals(u.username, username, StringComparison.OrdinalIgnoreCase));
                if (index < 0)
                {
                    error = "Account not found";
                    return false;
                }

                database.users.RemoveAt(index);
                // The updated list goes to a temporary file first, and File.Replace then swaps it
                // over users.json; the null argument keeps no backup copy.
                var tmp = dbPath + ".tmp";
                File.WriteAllText(tmp, JsonUtility.ToJson(database, true));
                File.Replace(tmp, dbPath, null);
                Debug.Log($"[AUTH LOCAL] Account deleted: {username}");
                return true;
            }
            catch (Exception e)
            {
                Debug.LogError($"[AUTH LOCAL] Delete failed: {e.Message}");
                error = "Account deletion failed";
                return false;
            }
        }
    }
}
