/*
 * Runs account deletion as a multi-frame pipeline driven by OnUpdate. A client RPC starts a Node
 * verification task in _pending. A confirmed result writes a deletion marker and an entry in
 * _deletionOperations. Each later frame disconnects the account and retries CleanupAccount until
 * it succeeds, then moves the account to _locallyCleanedAccounts and sends a Node ACK once no
 * connection remains. A 30-second recovery poll refills _deletionOperations from Node. All
 * bookkeeping is keyed by the account id string, compared ordinally.
 */
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using Unity.Burst;
using Unity.Collections;
using Unity.Entities;
using Unity.NetCode;
using UnityEngine;

// Server-side System that processes account deletion requests.
// Runs in SimulationSystemGroup on server worlds.
// Handles DeleteAccountRequestRpc from clients by:
// 1. Asking the Node auth service to verify the password and confirm the deletion
// 2. Persisting a deletion marker for the account
// 3. Disconnecting the client and destroying the character's ships and quests
// 4. Deleting the player record
// 5. Acknowledging the completed deletion to the Node auth service
[WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation)]
[UpdateInGroup(typeof(SimulationSystemGroup))]
public partial class ServerAccountDeletionSystem : SystemBase
{
    /// <summary>
    /// Used both as the interval between recovery polls and as the minimum gap between ACK attempts
    /// for one account; an ACK started at 100 s is not re-sent before 130 s.
    /// </summary>
    private const float RecoveryPollSeconds = 30f;

    /// <summary>
    /// Earliest realtime at which a new ACK may be started per account, written when an ACK starts
    /// so a failed one is re-sent no sooner than RecoveryPollSeconds later.
    /// </summary>
    private readonly Dictionary<string, float> _nextAckRetryTime = new Dictionary<string, float>();
    /// <summary>
    /// Node verification requests still in flight; OnUpdate removes each one as its task completes.
    /// </summary>
    private readonly List<PendingDeletion> _pending = new List<PendingDeletion>();
    /// <summary>
    /// Holds at most one outstanding ACK per account; the entry is dropped as soon as the task
    /// completes, whatever its result.
    /// </summary>
    private readonly Dictionary<string, Task<bool>> _ackTasks =
        new Dictionary<string, Task<bool>>();
    /// <summary>
    /// Accounts with a verification request in flight; a second RPC for the same account is
    /// rejected while present, and every outcome of the task removes it.
    /// </summary>
    private readonly HashSet<string> _accountsInProgress =
        new HashSet<string>(System.StringComparer.Ordinal);
    /// <summary>
    /// Account id to operation id for deletions confirmed by Node or recovered from it; an entry
    /// keeps cleanup and ACK running each frame until Node acknowledges it.
    /// </summary>
    private readonly Dictionary<string, string> _deletionOperations =
        new Dictionary<string, string>(System.StringComparer.Ordinal);
    /// <summary>
    /// Accounts whose CleanupAccount returned true; for these OnUpdate skips cleanup and only works
    /// toward the ACK.
    /// </summary>
    private readonly HashSet<string> _locallyCleanedAccounts =
        new HashSet<string>(System.StringComparer.Ordinal);
    /// <summary>
    /// Null whenever no recovery poll is in flight, which is the condition for starting a new one.
    /// </summary>
    private Task<NodeAuthService.PendingDeletion[]> _recoveryTask;
    private float _nextRecoveryTime;

    [UnityEngine.Scripting.Preserve]
    protected override void OnCreate()
    {
        // Zero makes the first recovery poll start on the first update.
        _nextRecoveryTime = 0f;
    }

    private void DisconnectDeletingAccount(FixedString64Bytes accountId)
    {
        // Disconnect requests are gathered in a buffer because adding components while iterating a
        // SystemAPI query would be a structural change; it is played back before returning.
        var ecb = new EntityCommandBuffer(Allocator.Temp);
        foreach (var (account, entity) in
            SystemAPI.Query<RefRO<AuthenticatedAccount>>().WithEntityAccess())
        {
            if (!account.ValueRO.Username.Equals(accountId))
                continue;
            if (!EntityManager.HasComponent<NetworkStreamConnection>(entity))
                continue;
            // OnUpdate calls this every frame while the account stays connected, so an existing
            // request is not added again.
            if (!EntityManager.HasComponent<NetworkStreamRequestDisconnect>(entity))
                ecb.AddComponent(entity, new NetworkStreamRequestDisconnect
                {
                    Reason = NetworkStreamDisconnectReason.ConnectionClose
                });
        }
        ecb.Playback(EntityManager);
        ecb.Dispose();
    }

    /// <summary>
    /// Counts any entity that still has NetworkStreamConnection, so a connection whose disconnect
    /// was only requested still blocks the ACK.
    /// </summary>
    private bool HasActiveAccountConnection(FixedString64Bytes accountId)
    {
        foreach (var account in
            SystemAPI.Query<RefRO<AuthenticatedAccount>>().WithAll<NetworkStreamConnection>())
        {
            if (account.ValueRO.Username.Equals(accountId))
                return true;
        }
        return false;
    }

    private void DestroyAccountShips(FixedString64Bytes characterName)
    {
        // Destruction is buffered for the same reason as in DisconnectDeletingAccount.
        var ecb = new EntityCommandBuffer(Allocator.Temp);
        foreach (var (owner, entity) in
            SystemAPI.Query<RefRO<ShipOwner>>().WithEntityAccess())
        {
            if (owner.ValueRO.OwnerCharName.Equals(characterName))
                ecb.DestroyEntity(entity);
        }
        // Played back at once so that HasAccountShips sees the ships gone.
        ecb.Playback(EntityManager);
        ecb.Dispose();
    }

    /// <summary>
    /// Re-scans after DestroyAccountShips so that cleanup proceeds only when no ship with this
    /// owner name remains.
    /// </summary>
    private bool HasAccountShips(FixedString64Bytes characterName)
    {
        foreach (var owner in SystemAPI.Query<RefRO<ShipOwner>>())
        {
            if (owner.ValueRO.OwnerCharName.Equals(characterName))
                return true;
        }
        return false;
    }

    /// <summary>
    /// Returns true only when every step succeeds; any false leaves the account marked as deleting,
    /// so OnUpdate retries the whole sequence next frame, with the player record deleted last.
    /// </summary>
    private bool CleanupAccount(FixedString64Bytes accountId)
    {
        var playerDb = World.GetExistingSystemManaged<PlayerDatabaseSystem>();
        var questDb = World.GetExistingSystemManaged<QuestSaveSystem>();
        if (playerDb == null || questDb == null)
            return false;
        // Cleanup runs only for accounts with a persisted deletion marker.
        if (!playerDb.IsAccountDeleting(accountId))
            return false;

        // The character name comes from the deleting state, since the player data may no longer be
        // loadable normally.
        if (!playerDb.TryGetDeletingCharacterName(accountId, out var characterName))
        {
            Debug.LogError(
                $"[AccountDeletion] Cannot recover character state for {accountId}. Cleanup blocked.");
            return false;
        }
        // An account without a character has no ships or quests to remove.
        if (characterName == "__NO_CHARACTER__") characterName = "";

        if (!string.IsNullOrWhiteSpace(characterName))
        {
            var characterId = new FixedString64Bytes(characterName);
            DestroyAccountShips(characterId);
            if (HasAccountShips(characterId))
            {
                Debug.LogError(
                    $"[AccountDeletion] Ships still exist for {characterName}. Cleanup blocked.");
                return false;
            }

            // A negative count means failure; zero simply means there were no active quests.
            if (questDb.DestroyActiveQuestsForCharacter(characterName) < 0)
            {
                Debug.LogError($"[AccountDeletion] Quest cleanup failed for {characterName}");
                return false;
            }
            if (questDb.HasActiveQuestsForCharacter(characterName))
            {
                Debug.LogError($"[AccountDeletion] Quests still exist for {characterName}");
                return false;
            }
            // Active quest entities are removed and checked first, then the saved quests are
            // deleted.
            if (!questDb.DeleteQuestsForCharacter(characterName))
                return false;
        }

        // A negative result is failure; the player record is only deleted after live entities are
        // gone.
        if (playerDb.DestroyActivePlayerEntities(accountId) < 0)
            return false;
        return playerDb.DeletePlayer(accountId);
    }

    [UnityEngine.Scripting.Preserve]
    protected override void OnUpdate()
    {
        // Collects destruction of received RPC entities, applied at the end of the update.
        var ecb = new EntityCommandBuffer(Allocator.Temp);

        // Resolve finished ACK requests. A failed ACK keeps the operation
        // pending so it is retried after the poll interval.
        var playerDb = World.GetExistingSystemManaged<PlayerDatabaseSystem>();
        // Iterates a snapshot because completed entries are removed from _ackTasks inside the
        // loop.
        foreach (var ackEntry in _ackTasks.ToArray())
        {
            var accountId = ackEntry.Key;
            var task = ackEntry.Value;
            if (!task.IsCompleted)
                continue;

            var acknowledged = false;
            // GetResult rethrows a faulted task's exception, which is treated the same as an
            // unsuccessful ACK.
            try { acknowledged = task.GetAwaiter().GetResult(); }
            catch (System.Exception ex)
            {
                Debug.LogWarning(
                    $"[AccountDeletion] ACK failed for {accountId}: {ex.GetType().Name}");
            }
            _ackTasks.Remove(accountId);

            // Success ends tracking for the account; failure leaves both the operation and the
            // cleaned flag, so the ACK step restarts once _nextAckRetryTime passes.
            if (acknowledged)
            {
                Debug.Log($"[AccountDeletion] Node ACK confirmed: {accountId}");
                _deletionOperations.Remove(accountId);
                _locallyCleanedAccounts.Remove(accountId);
            }
            else
            {
                Debug.LogWarning(
                    $"[AccountDeletion] ACK unsuccessful, will retry: {accountId}");
            }
        }

        // Periodically ask the Node service for deletions that are still pending.
        // A new poll starts only after the previous one has completed.
        if (_recoveryTask == null && UnityEngine.Time.realtimeSinceStartup >= _nextRecoveryTime)
        {
            // The next poll time is set when a poll starts, so a poll begun at 5 s allows the next
            // one at 35 s or later, once this one completes.
            _nextRecoveryTime = UnityEngine.Time.realtimeSinceStartup + RecoveryPollSeconds;
            _recoveryTask = NodeAuthService.GetPendingDeletionsAsync();
        }
        if (_recoveryTask != null && _recoveryTask.IsCompleted)
        {
            NodeAuthService.PendingDeletion[] recovered = null;
            try { recovered = _recoveryTask.GetAwaiter().GetResult(); }
            catch (System.Exception ex)
            {
                Debug.LogWarning(
                    $"[AccountDeletion] Recovery failed: {ex.GetType().Name}");
            }
            _recoveryTask = null;

            // recovered stays null when the poll threw.
            if (recovered != null && playerDb != null)
            {
                foreach (var pending in recovered)
                {
                    // Ids over 61 UTF-8 bytes are skipped because FixedString64Bytes cannot hold
                    // more; the operation id must parse as a GUID.
                    if (pending == null
                        || string.IsNullOrWhiteSpace(pending.accountId)
                        || !System.Guid.TryParse(pending.operationId, out _)
                        || System.Text.Encoding.UTF8.GetByteCount(pending.accountId) > 61)
                    {
                        continue;
                    }
                    var recoveredAccount = new FixedString64Bytes(pending.accountId);
                    // An existing marker is reused; if writing a new one fails, the operation is
                    // not tracked and a later poll can offer it again.
                    if (!playerDb.IsAccountDeleting(recoveredAccount)
                        && !playerDb.BeginAccountDeletion(recoveredAccount))
                    {
                        Debug.LogError(
                            $"[AccountDeletion] Recovery marker failed: {recoveredAccount}");
                        continue;
                    }
                    // Node's operation id replaces any id already stored for the account, so the
                    // ACK uses it.
                    _deletionOperations[pending.accountId] = pending.operationId;
                    Debug.Log(
                        $"[AccountDeletion] Pending operation recovered: {recoveredAccount}");
                }
            }
        }

        if (playerDb != null)
        {
            foreach (var operation in _deletionOperations)
            {
                var accountId = operation.Key;
                var account = new FixedString64Bytes(accountId);

                // Accounts already cleaned locally are acknowledged to the
                // Node service once no connection for them remains.
                if (_locallyCleanedAccounts.Contains(accountId))
                {
                    // The ACK is held back until every connection for the account is gone, and
                    // disconnects are re-requested meanwhile.
                    if (HasActiveAccountConnection(account))
                    {
                        DisconnectDeletingAccount(account);
                    }
                    else if (!_ackTasks.ContainsKey(accountId)
                        && (!_nextAckRetryTime.TryGetValue(
                                accountId, out var retryAfter)
                            || UnityEngine.Time.realtimeSinceStartup >= retryAfter))
                    {
                        // The retry time is set when the ACK starts, not when it fails.
                        _nextAckRetryTime[accountId] =
                            UnityEngine.Time.realtimeSinceStartup + RecoveryPollSeconds;
                        _ackTasks[accountId] = NodeAuthService.AcknowledgeDeletionAsync(
                            accountId, operation.Value);
                        Debug.Log($"[AccountDeletion] ACK started: {accountId}");
                    }
                    continue;
                }

                // Entries without a marker stay in the dictionary but are not cleaned up.
                if (!playerDb.IsAccountDeleting(account))
                    continue;

                // Disconnecting first keeps a still-connected client from acting on the account
                // while its data is removed; an incomplete cleanup is retried next frame.
                DisconnectDeletingAccount(account);
                if (!CleanupAccount(account))
                {
                    Debug.LogWarning(
                        $"[AccountDeletion] Cleanup incomplete: {account}");
                    continue;
                }

                _locallyCleanedAccounts.Add(accountId);
                Debug.Log($"[AccountDeletion] Local cleanup completed: {account}");
            }
        }

        // Iterating backwards keeps the remaining indexes valid after RemoveAt.
        for (int i = _pending.Count - 1; i >= 0; i--)
        {
            var pending = _pending[i];
            if (!pending.Task.IsCompleted)
                continue;
            _pending.RemoveAt(i);

            NodeAuthService.DeleteResult result;
            try { result = pending.Task.GetAwaiter().GetResult(); }
            catch (System.Exception ex)
            {
                Debug.LogWarning(
                    $"[AccountDeletion] Node task failed: {ex.GetType().Name}");
                _accountsInProgress.Remove(pending.AccountId);
                continue;
            }

            // The result must echo the account and operation id of this request, so a response for
            // a different request is not taken as confirmation.
            if (!result.Success
                || result.AccountId != pending.AccountId
                || result.OperationId != pending.OperationId)
            {
                Debug.LogWarning(
                    $"[AccountDeletion] Node did not confirm deletion: {pending.AccountId} ({result.Error})");
                _accountsInProgress.Remove(pending.AccountId);
                continue;
            }

            // If the deletion marker cannot be persisted, the account stays
            // live and the request can be made again.
            if (playerDb == null
                || !playerDb.BeginAccountDeletion(new FixedString64Bytes(pending.AccountId)))
            {
                Debug.LogError(
                    $"[AccountDeletion] Cannot persist deletion marker: {pending.AccountId}");
                _accountsInProgress.Remove(pending.AccountId);
                continue;
            }
            // The operation loop above has already run this frame, so cleanup for this account
            // starts on the next update.
            _deletionOperations[pending.AccountId] = pending.OperationId;
            Debug.Log(
                $"[AccountDeletion] Confirmed and marked pending: {pending.AccountId}");
            // From here on, the persisted marker rather than _accountsInProgress blocks repeat
            // requests.
            _accountsInProgress.Remove(pending.AccountId);
        }

        foreach (var (rpcReceive, rpcEntity) in
            SystemAPI.Query<RefRO<ReceiveRpcCommandRequest>>()
                .WithAll<DeleteAccountRequestRpc>()
                .WithEntityAccess())
        {
            // Skips RPCs already consumed elsewhere.
            if (rpcReceive.ValueRO.IsConsumed) continue;
            var connEntity = rpcReceive.ValueRO.SourceConnection;

            // Destroyed before the checks below, so rejected requests are consumed too and are not
            // seen again next frame.
            ecb.DestroyEntity(rpcEntity);

            if (!EntityManager.Exists(connEntity)) continue;
            if (!EntityManager.HasComponent<NetworkStreamConnection>(connEntity)) continue;
            if (!EntityManager.HasComponent<AuthenticatedAccount>(connEntity)) continue;

            var account = EntityManager.GetComponentData<AuthenticatedAccount>(connEntity);
            var accountId = account.Username.ToString();
            if (playerDb != null
                && playerDb.IsAccountDeleting(new FixedString64Bytes(accountId)))
            {
                Debug.LogWarning($"[AccountDeletion] Account already pending deletion: {accountId}");
                continue;
            }
            if (_accountsInProgress.Contains(accountId))
            {
                Debug.LogWarning($"[AccountDeletion] Duplicate request blocked: {accountId}");
                continue;
            }

            var rpcData = EntityManager.GetComponentData<DeleteAccountRequestRpc>(rpcEntity);
            var password = rpcData.Password.ToString();
            // An empty password is rejected without contacting Node.
            if (string.IsNullOrEmpty(password))
            {
                Debug.LogWarning($"[AccountDeletion] Missing password: {accountId}");
                continue;
            }

            // The "D" format matches what Guid.TryParse accepts when recovered operation ids are
            // validated.
            var operationId = System.Guid.NewGuid().ToString("D");
            _accountsInProgress.Add(accountId);
            _pending.Add(new PendingDeletion
            {
                Connection = connEntity,
                AccountId = accountId,
                OperationId = operationId,
                Task = NodeAuthService.RequestDeletionAsync(
                    accountId, password, operationId)
            });
            Debug.Log($"[AccountDeletion] Verification started: {accountId}");
        }

        ecb.Playback(EntityManager);
        ecb.Dispose();
    }

    /// <summary>
    /// One verification request together with the ids it was sent with, which its result must
    /// match.
    /// </summary>
    private sealed class PendingDeletion
    {
        public Entity Connection;
        public string AccountId;
        public string OperationId;
        public Task<NodeAuthService.DeleteResult> Task;
    }
}
