/*
 * Keeps the server's persistent player records: one binary file per account under the save folder,
 * loaded at startup into _playersList with two hash-map indexes and a blob copy. Other systems
 * read and change records through the public methods, which mark accounts dirty, and OnUpdate
 * writes at most two dirty accounts per one-second check, in round-robin order. Account deletion
 * is two-step: BeginAccountDeletion writes a .pending marker that blocks saves and updates, then
 * DeletePlayer removes the file and the in-memory record. Markers are read back in OnCreate before
 * players load, so a pending deletion survives a restart.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Unity.Burst;
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;
using Unity.NetCode;
using Unity.Transforms;
using UnityEngine;
using UnityEngine.Scripting;
using Random = System.Random;

[UpdateInGroup(typeof(SimulationSystemGroup), OrderFirst = true)]
[WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation)]
public partial class PlayerDatabaseSystem : SystemBase
{
    private BlobAssetReference<PlayersDatabase> _playersDb;
    /// <summary>
    /// Maps an account id to its position in _playersList, so it must be rebuilt whenever list
    /// entries shift.
    /// </summary>
    private NativeParallelHashMap<FixedString64Bytes, int> _accountIdToIndex;
    /// <summary>
    /// Maps a character name to the owning account id; IsNameTaken uses it to check name
    /// uniqueness.
    /// </summary>
    private NativeParallelHashMap<FixedString64Bytes, FixedString64Bytes> _nameToAccountId;
    private List<PlayerDataSnapshot> _playersList;
    /// <summary>
    /// Account ids with a deletion marker; while present, saves, dirty marks, position updates and
    /// AddOrUpdatePlayer calls for them are ignored.
    /// </summary>
    private readonly HashSet<FixedString64Bytes> _deletingAccounts = new HashSet<FixedString64Bytes>();
    private bool _isReady;

    /// <summary>
    /// Elapsed-time stamp of each account's last periodic save; only accounts with an entry take
    /// part in OnUpdate's saves.
    /// </summary>
    private Dictionary<FixedString64Bytes, float> _lastSaveTime = new Dictionary<FixedString64Bytes, float>();
    private Dictionary<FixedString64Bytes, bool> _isDirty = new Dictionary<FixedString64Bytes, bool>();
    /// <summary>
    /// Round-robin start for OnUpdate's save scan; it is kept below the list count there and reset
    /// to 0 when a player is removed.
    /// </summary>
    private int _currentSaveIndex = 0;
    private float _saveCheckTimer = 0f;
    private const float SAVE_CHECK_INTERVAL = 1f;
    private const int MAX_SAVES_PER_FRAME = 2;

    private EntityQuery _playerQuery;
    private string _savePath;
    private string _deletionPath;

    public bool IsAccountDeleting(FixedString64Bytes accountId)
    {
        return _deletingAccounts.Contains(accountId);
    }
    public bool IsReady => _isReady;

    [Preserve]
    protected override void OnCreate()
    {
        _playersList = new List<PlayerDataSnapshot>();
        _savePath = Path.Combine(Application.persistentDataPath, "Players/");

        if (!Directory.Exists(_savePath))
            Directory.CreateDirectory(_savePath);

        // Markers are restored before LoadAllPlayers so that accounts pending deletion are already
        // blocked and skipped while files load.
        _deletionPath = Path.Combine(Application.persistentDataPath, "AccountDeletions");
        Directory.CreateDirectory(_deletionPath);
        foreach (var marker in Directory.GetFiles(_deletionPath, "*.pending"))
        {
            string accountId = Path.GetFileNameWithoutExtension(marker);
            // Rejects marker names that are blank, longer than 63 UTF-8 bytes, dot-only,
            // containing "..", or ending in a dot or space, before the name is used as an account
            // id.
            if (string.IsNullOrWhiteSpace(accountId) ||
                System.Text.Encoding.UTF8.GetByteCount(accountId) > 63 ||
                accountId == "." || accountId == ".." ||
                accountId.Contains("..") ||
                accountId.EndsWith(".") ||
                accountId.EndsWith(" "))
            {
                Debug.LogError($"[Database] Invalid deletion marker filename: {marker}");
                continue;
            }
            // The id is blocked before the content is checked, so a marker that is corrupt or
            // cannot be read still keeps its account blocked.
            _deletingAccounts.Add(new FixedString64Bytes(accountId));
            try
            {
                var lines = File.ReadAllLines(marker);
                // A valid marker has exactly two lines: the account id, matching its filename,
                // then a non-blank character name.
                if (lines.Length != 2 || lines[0] != accountId || string.IsNullOrWhiteSpace(lines[1]))
                {
                    Debug.LogError($"[Database] Corrupted deletion marker: {accountId}. Account remains blocked.");
                    continue;
                }
                Debug.Log($"[Database] Pending deletion restored: {accountId}");
            }
            catch (Exception ex)
            {
                Debug.LogError($"[Database] Cannot read deletion marker {accountId}: {ex.Message}");
            }
        }
        LoadAllPlayers();
        BuildIndex();

        // Set only after the files are loaded and both indexes are built.
        _isReady = true;

        _playerQuery = GetEntityQuery(
            ComponentType.ReadOnly<LocalTransform>(),
            ComponentType.ReadOnly<CharacterSelectionData>()
        );

        InitializeSaveTimes();

        Application.quitting += OnApplicationQuitting;
    }

    [Preserve]
    protected override void OnDestroy()
    {
        Application.quitting -= OnApplicationQuitting;
        // Writes every in-memory record before the native containers are disposed;
        // SavePlayerToFile still skips accounts pending deletion.
        SaveAllPlayers();

        if (_playersDb.IsCreated) _playersDb.Dispose();
        if (_accountIdToIndex.IsCreated) _accountIdToIndex.Dispose();
        if (_nameToAccountId.IsCreated) _nameToAccountId.Dispose();

        _lastSaveTime.Clear();
        _isDirty.Clear();
    }

    private void OnApplicationQuitting()
    {
        Debug.Log($"[Database] Saving all players to: {_savePath}");
        SaveAllPlayers();
        Debug.Log("[Database] Saved all players on application quit");
    }

    /// <summary>
    /// Spreads the first saves out by pretending each loaded account was saved 30 to 90 seconds
    /// ago. For example, at elapsed time 0 with an offset of 50, lastSave is -50, so a player with
    /// a 45-second interval can be saved on the first check where it is dirty. Every account starts
    /// clean.
    /// </summary>
    private void InitializeSaveTimes()
    {
        float currentTime = (float)SystemAPI.Time.ElapsedTime;
        Random random = new Random();

        foreach (var player in _playersList)
        {
            float randomOffset = (float)(random.NextDouble() * 60 + 30);
            _lastSaveTime[player.AccountId] = currentTime - randomOffset;
            _isDirty[player.AccountId] = false;
        }
    }

    private void LoadAllPlayers()
    {
        _playersList.Clear();

        if (!Directory.Exists(_savePath))
        {
            Directory.CreateDirectory(_savePath);
            return;
        }

        // Each .dat file holds one account. A file that fails to read is logged and skipped, and
        // records with an empty account id are dropped.
        var playerFiles = Directory.GetFiles(_savePath, "*.dat");

        foreach (var file in playerFiles)
        {
            try
            {
                var player = LoadPlayerFromFile(file);
                if (IsAccountDeleting(player.AccountId))
                {
                    Debug.LogWarning($"[Database] Skipping account pending deletion: {player.AccountId}");
                    continue;
                }
                if (player.AccountId.Length > 0)
                    _playersList.Add(player);
            }
            catch (Exception e)
            {
                Debug.LogError($"[Database] Failed to load {file}: {e.Message}");
            }
        }

        Debug.Log($"[Database] Loaded {_playersList.Count} players from individual files");
        RebuildBlob();
    }

    /// <summary>
    /// Reads fields in the exact order SavePlayerToFile writes them, using length-prefixed strings,
    /// floats and 32-bit ints. Any change to one method must be matched in the other.
    /// </summary>
    private PlayerDataSnapshot LoadPlayerFromFile(string filePath)
    {
        byte[] bytes = File.ReadAllBytes(filePath);

        using (var ms = new MemoryStream(bytes))
        using (var reader = new BinaryReader(ms))
        {
            var snapshot = new PlayerDataSnapshot
            {
                AccountId = new FixedString64Bytes(reader.ReadString()),
                CharacterName = new FixedString64Bytes(reader.ReadString()),
                VisualName = new FixedString64Bytes(reader.ReadString()),
                Position = new float3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle()),
                Rotation = new quaternion(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle()),
                Credits = reader.ReadInt32(),
                OwnedShipIds = new FixedList512Bytes<FixedString64Bytes>(),
                Iron = reader.ReadInt32(),
                Copper = reader.ReadInt32(),
                Gold = reader.ReadInt32(),
                Crystal = reader.ReadInt32(),
                Diamond = reader.ReadInt32(),
                Emerald = reader.ReadInt32(),
                Uranium = reader.ReadInt32(),
                Titanium = reader.ReadInt32()
            };

            // The ship list is optional trailing data: a file that ends after Titanium loads with
            // no ships.
            if (reader.BaseStream.Position < reader.BaseStream.Length)
            {
                int shipCount = reader.ReadInt32();
                for (int i = 0; i < shipCount; i++)
                {
                    snapshot.OwnedShipIds.Add(new FixedString64Bytes(reader.ReadString()));
                }
            }

            return snapshot;
        }
    }

    private void SavePlayerToFile(PlayerDataSnapshot player)
    {
        if (IsAccountDeleting(player.AccountId))
        {
            Debug.LogWarning($"[Database] Save blocked for deleting account: {player.AccountId}");
            return;
        }
        // The account id is used as the filename; File.WriteAllBytes replaces any earlier file for
        // that account.
        string filePath = Path.Combine(_savePath, $"{player.AccountId}.dat");

        using (var ms = new MemoryStream())
        using (var writer = new BinaryWriter(ms))
        {
            writer.Write(player.AccountId.ToString());
            writer.Write(player.CharacterName.ToString());
            writer.Write(player.VisualName.ToString());
            writer.Write(player.Position.x);
            writer.Write(player.Position.y);
            writer.Write(player.Position.z);
            writer.Write(player.Rotation.value.x);
            writer.Write(player.Rotation.value.y);
            writer.Write(player.Rotation.value.z);
            writer.Write(player.Rotation.value.w);
            writer.Write(player.Credits);
            writer.Write(player.Iron);
            writer.Write(player.Copper);
            writer.Write(player.Gold);
            writer.Write(player.Crystal);
            writer.Write(player.Diamond);
            writer.Write(player.Emerald);
            writer.Write(player.Uranium);
            writer.Write(player.Titanium);
            // The ship count comes before the ids so LoadPlayerFromFile knows how many strings to
            // read.
            writer.Write(player.OwnedShipIds.Length);
            for (int i = 0; i < player.OwnedShipIds.Length; i++)
            {
                writer.Write(player.OwnedShipIds[i].ToString());
            }

            byte[] bytes = ms.ToArray();
            File.WriteAllBytes(filePath, bytes);
        }
    }

    private void SaveAllPlayers()
    {
        foreach (var player in _playersList)
        {
            SavePlayerToFile(player);
        }
        Debug.Log($"[Database] Saved {_playersList.Count} players");
    }

    /// <summary>
    /// Replaces the blob with a new persistent copy of _playersList, disposing the old one first.
    /// It has to be called again after any change to the list for the blob to match it.
    /// </summary>
    private void RebuildBlob()
    {
        if (_playersDb.IsCreated)
            _playersDb.Dispose();

        var builder = new BlobBuilder(Allocator.Temp, 65536);
        ref var root = ref builder.ConstructRoot<PlayersDatabase>();

        var allPlayers = builder.Allocate(ref root.AllPlayers, _playersList.Count);
        for (int i = 0; i < _playersList.Count; i++)
        {
            allPlayers[i] = _playersList[i];
        }

        _playersDb = builder.CreateBlobAssetReference<PlayersDatabase>(Allocator.Persistent);
    }

    /// <summary>
    /// Recreates both maps from the list's current order. TryAdd keeps the first entry, so a
    /// duplicated account id or character name resolves to the earliest record.
    /// </summary>
    private void BuildIndex()
    {
        if (_accountIdToIndex.IsCreated)
            _accountIdToIndex.Dispose();

        if (_nameToAccountId.IsCreated)
            _nameToAccountId.Dispose();

        _accountIdToIndex = new NativeParallelHashMap<FixedString64Bytes, int>(_playersList.Count, Allocator.Persistent);
        _nameToAccountId = new NativeParallelHashMap<FixedString64Bytes, FixedString64Bytes>(_playersList.Count, Allocator.Persistent);

        for (int i = 0; i < _playersList.Count; i++)
        {
            _accountIdToIndex.TryAdd(_playersList[i].AccountId, i);
            _nameToAccountId.TryAdd(_playersList[i].CharacterName, _playersList[i].AccountId);
        }
    }

    [Preserve]
    protected override void OnUpdate()
    {
        // The remainder past one second is dropped when the timer is reset, so checks run roughly
        // once per second, not on an exact schedule.
        _saveCheckTimer += SystemAPI.Time.DeltaTime;
        if (_saveCheckTimer < SAVE_CHECK_INTERVAL) return;
        _saveCheckTimer = 0f;

        UpdatePlayerPositions();

        int savedThisFrame = 0;
        float currentTime = (float)SystemAPI.Time.ElapsedTime;
        int totalPlayers = _playersList.Count;

        if (totalPlayers == 0) return;

        // Visits the list starting at _currentSaveIndex and wrapping around, stopping after
        // MAX_SAVES_PER_FRAME saves. An account is saved only when it is dirty and its own
        // interval has passed since its last save.
        for (int i = 0; i < totalPlayers && savedThisFrame < MAX_SAVES_PER_FRAME; i++)
        {
            int playerIndex = (_currentSaveIndex + i) % totalPlayers;
            var player = _playersList[playerIndex];
            var accountId = player.AccountId;

            // Only players loaded at startup get an entry in InitializeSaveTimes, so any other
            // account is passed over by this loop.
            if (!_lastSaveTime.TryGetValue(accountId, out float lastSave))
                continue;

            float saveInterval = GetSaveInterval(player);
            bool isDirty;
            if ((currentTime - lastSave < saveInterval) ||
                !_isDirty.TryGetValue(accountId, out isDirty) ||
                !isDirty)
                continue;

            SavePlayerToFile(player);
            _lastSaveTime[accountId] = currentTime;
            _isDirty[accountId] = false;
            savedThisFrame++;
        }

        if (totalPlayers > 0)
            _currentSaveIndex = (_currentSaveIndex + Math.Max(1, savedThisFrame)) % totalPlayers;
    }

    /// <summary>
    /// Derives a per-character save interval from the name's hash. Math.Abs(hash) % 60 is 0 to 59,
    /// so the result is 30 to 89 seconds. For example, a hash of 75 gives 15, a variation of -15,
    /// and a 45-second interval.
    /// </summary>
    private float GetSaveInterval(PlayerDataSnapshot player)
    {
        int hash = player.CharacterName.GetHashCode();
        float baseInterval = 60f;
        float variation = (Math.Abs(hash) % 60) - 30f;
        return Mathf.Clamp(baseInterval + variation, 30f, 120f);
    }

    /// <summary>
    /// Copies the live transform of each spawned character into its record, skipping accounts
    /// pending deletion and accounts not in the index.
    /// </summary>
    private void UpdatePlayerPositions()
    {
        if (_playerQuery.IsEmptyIgnoreFilter) return;

        foreach (var (transform, selection) in SystemAPI.Query<RefRO<LocalTransform>, RefRO<CharacterSelectionData>>())
        {
            if (IsAccountDeleting(selection.ValueRO.AccountId)) continue;
            if (!_accountIdToIndex.TryGetValue(selection.ValueRO.AccountId, out int index))
                continue;

            var existing = _playersList[index];
            float posDistSq = math.distancesq(existing.Position, transform.ValueRO.Position);
            float rotAngle = math.abs(math.degrees(math.angle(existing.Rotation, transform.ValueRO.Rotation)));

            // Movement counts only when the squared distance is over 0.01, which is about 0.1
            // units, or the rotation changes by more than half a degree. Below that, the record is
            // left clean so idle players are not rewritten.
            if (!(posDistSq > 0.01f || rotAngle > 0.5f)) continue;

            existing.Position = transform.ValueRO.Position;
            existing.Rotation = transform.ValueRO.Rotation;
            _playersList[index] = existing;
            _isDirty[selection.ValueRO.AccountId] = true;
        }
    }

    public void MarkDirty(FixedString64Bytes accountId)
    {
        if (IsAccountDeleting(accountId)) return;
        _isDirty[accountId] = true;
    }

    /// <summary>
    /// Both lookups go through the index, so they reflect the most recent BuildIndex call or direct
    /// index edit.
    /// </summary>
    public bool HasPlayer(FixedString64Bytes accountId)
    {
        return _accountIdToIndex.ContainsKey(accountId);
    }

    public bool TryGetPlayer(FixedString64Bytes accountId, out PlayerDataSnapshot snapshot)
    {
        if (_accountIdToIndex.TryGetValue(accountId, out int index))
        {
            // PlayerDataSnapshot is copied out of the list, so changes to the returned value do
            // not reach the database until passed back in.
            snapshot = _playersList[index];
            return true;
        }
        snapshot = default;
        return false;
    }

    /// <summary>
    /// Inserts or replaces a whole record, keeping the name map in step, then saves it to disk at
    /// once and rebuilds the blob. The record is also marked dirty, so a later periodic save may
    /// write it again.
    /// </summary>
    public void AddOrUpdatePlayer(PlayerDataSnapshot snapshot)
    {
        if (IsAccountDeleting(snapshot.AccountId)) return;
        if (_accountIdToIndex.TryGetValue(snapshot.AccountId, out int index))
        {
            // Drop the old name mapping before installing the new one,
            // otherwise the previous CharacterName keeps resolving to this
            // account even after it has been replaced by a different name.
            var oldSnapshot = _playersList[index];
            if (_nameToAccountId.ContainsKey(oldSnapshot.CharacterName))
                _nameToAccountId.Remove(oldSnapshot.CharacterName);

            _playersList[index] = snapshot;
            // TryAdd leaves an existing mapping in place, so a new name already owned by another
            // account stays mapped to that account.
            _nameToAccountId.TryAdd(snapshot.CharacterName, snapshot.AccountId);
        }
        else
        {
            _playersList.Add(snapshot);
            // A new record goes at the end of the list, so its index is Count - 1 and no other
            // index shifts.
            _accountIdToIndex.Add(snapshot.AccountId, _playersList.Count - 1);
            _nameToAccountId.TryAdd(snapshot.CharacterName, snapshot.AccountId);
        }
        MarkDirty(snapshot.AccountId);
        SavePlayerToFile(snapshot);
        RebuildBlob();
    }

    /// <summary>
    /// Overwrites all nine balances at once and only marks the account dirty. Nothing is written to
    /// disk or the blob until a periodic or full save, and unknown accounts are ignored.
    /// </summary>
    public void UpdatePlayerResources(FixedString64Bytes accountId, int credits, int iron, int copper,
        int gold, int crystal, int diamond, int emerald, int uranium, int titanium)
    {
        if (_accountIdToIndex.TryGetValue(accountId, out int index))
        {
            var player = _playersList[index];
            player.Credits = credits;
            player.Iron = iron;
            player.Copper = copper;
            player.Gold = gold;
            player.Crystal = crystal;
            player.Diamond = diamond;
            player.Emerald = emerald;
            player.Uranium = uranium;
            player.Titanium = titanium;
            _playersList[index] = player;
            MarkDirty(accountId);
        }
    }

    public FixedList512Bytes<FixedString64Bytes> GetPlayerShips(FixedString64Bytes accountId)
    {
        if (_accountIdToIndex.TryGetValue(accountId, out int index))
        {
            // The fixed list is a value type, so callers get a copy; ship changes go through
            // AddShipToPlayer and RemoveShipFromPlayer.
            return _playersList[index].OwnedShipIds;
        }
        return new FixedList512Bytes<FixedString64Bytes>();
    }

    public bool AddShipToPlayer(FixedString64Bytes accountId, FixedString64Bytes shipId)
    {
        if (_accountIdToIndex.TryGetValue(accountId, out int index))
        {
            var player = _playersList[index];
            // The fixed list holds only seven 64-byte ids; a full list refuses the ship.
            if (player.OwnedShipIds.Length >= player.OwnedShipIds.Capacity)
                return false;
            player.OwnedShipIds.Add(shipId);
            _playersList[index] = player;
            MarkDirty(accountId);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Removes only the first matching id and returns false when the account or the ship is not
    /// found.
    /// </summary>
    public bool RemoveShipFromPlayer(FixedString64Bytes accountId, FixedString64Bytes shipId)
    {
        if (!_accountIdToIndex.TryGetValue(accountId, out int index))
            return false;
        var player = _playersList[index];
        for (int i = 0; i < player.OwnedShipIds.Length; i++)
        {
            if (!player.OwnedShipIds[i].Equals(shipId)) continue;
            player.OwnedShipIds.RemoveAt(i);
            _playersList[index] = player;
            MarkDirty(accountId);
            return true;
        }
        return false;
    }

    public void ForceSave()
    {
        SaveAllPlayers();
        Debug.Log("[Database] Force save completed!");
    }

    /// <summary>
    /// Works only after BeginAccountDeletion has blocked the account. The marker file is left in
    /// place, so the id stays in _deletingAccounts.
    /// </summary>
    public bool DeletePlayer(FixedString64Bytes accountId)
    {
        if (!IsAccountDeleting(accountId))
        {
            Debug.LogError($"[Database] Delete rejected, no pending marker: {accountId}");
            return false;
        }
        string filePath = Path.Combine(_savePath, $"{accountId}.dat");
        try
        {
            if (File.Exists(filePath)) File.Delete(filePath);
            // Checks again after deleting so that a file that still exists is reported as a
            // failure instead of dropping the record from memory.
            if (File.Exists(filePath))
            {
                Debug.LogError($"[Database] Player file still exists: {accountId}");
                return false;
            }
            if (_accountIdToIndex.TryGetValue(accountId, out int index))
            {
                // Removing from the middle shifts later entries, so the index is rebuilt from
                // scratch, and the save cursor is reset to 0 to stay in range.
                _playersList.RemoveAt(index);
                BuildIndex();
                RebuildBlob();
            }
            _lastSaveTime.Remove(accountId);
            _isDirty.Remove(accountId);
            _currentSaveIndex = 0;
            Debug.Log($"[Database] Player deletion completed: {accountId}");
            return true;
        }
        catch (Exception ex)
        {
            Debug.LogError($"[Database] Delete failed for {accountId}: {ex.Message}");
            return false;
        }
    }

    /// <summary>
    /// Reads each pending marker from disk on every call and compares its stored name. An empty
    /// name never matches.
    /// </summary>
    public bool IsCharacterDeleting(FixedString64Bytes characterName)
    {
        if (characterName.IsEmpty) return false;
        foreach (var account in _deletingAccounts)
            if (TryGetDeletingCharacterName(account, out string pendingName) &&
                pendingName == characterName.ToString())
                return true;
        return false;
    }

    public bool IsNameTaken(FixedString64Bytes characterName, FixedString64Bytes accountId)
    {
        // Returns false when no account holds the name, or when the holder is the asking account.
        return _nameToAccountId.TryGetValue(characterName, out var ownerId) && !ownerId.Equals(accountId);
    }

    /// <summary>
    /// Any I/O error or malformed marker gives false with a null name.
    /// </summary>
    public bool TryGetDeletingCharacterName(FixedString64Bytes accountId, out string characterName)
    {
        characterName = null;
        try
        {
            // The marker is read with the same rules as in OnCreate: the id, then the name or
            // __NO_CHARACTER__.
            var lines = File.ReadAllLines(Path.Combine(_deletionPath, $"{accountId}.pending"));
            if (lines.Length != 2 || lines[0] != accountId.ToString() || string.IsNullOrWhiteSpace(lines[1]))
                return false;
            characterName = lines[1];
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Writes the marker file first, and adds the account to the blocked set only once the write
    /// succeeds, so a failed write leaves the account usable. A marker that exists but cannot be
    /// read is rewritten. An account with no record or an empty name stores "__NO_CHARACTER__".
    /// </summary>
    public bool BeginAccountDeletion(FixedString64Bytes accountId)
    {
        string id = accountId.ToString();
        // A readable marker already in place is kept, so its character name is not lost.
        if (IsAccountDeleting(accountId) && TryGetDeletingCharacterName(accountId, out _))
            return true;
        string characterName = TryGetPlayer(accountId, out var player) && !player.CharacterName.IsEmpty
            ? player.CharacterName.ToString() : "__NO_CHARACTER__";
        try
        {
            File.WriteAllLines(Path.Combine(_deletionPath, $"{id}.pending"), new[] { id, characterName });
        }
        catch (Exception ex)
        {
            Debug.LogError($"[Database] Cannot write deletion marker {id}: {ex.Message}");
            return false;
        }
        _deletingAccounts.Add(accountId);
        Debug.Log($"[Database] Deletion marker written: {id}");
        return true;
    }

    /// <summary>
    /// Returns -1 for an empty id, otherwise the number of entities destroyed, which may be 0.
    /// </summary>
    public int DestroyActivePlayerEntities(FixedString64Bytes accountId)
    {
        if (accountId.IsEmpty) return -1;

        // Connections carry CharacterSelectionData too; only the spawned characters are destroyed.
        var toDestroy = new List<Entity>();
        // Entities are gathered first and destroyed afterward, because destroying entities changes
        // the entity structure and cannot be done while the query is being iterated.
        foreach (var (selection, entity) in SystemAPI.Query<RefRO<CharacterSelectionData>>()
                     .WithNone<NetworkStreamConnection>().WithEntityAccess())
        {
            if (selection.ValueRO.AccountId.Equals(accountId))
                toDestroy.Add(entity);
        }

        foreach (var entity in toDestroy)
            EntityManager.DestroyEntity(entity);

        Debug.Log($"[Database] Destroyed {toDestroy.Count} player entities for: {accountId}");
        return toDestroy.Count;
    }
}
