/*
 * Drives the client side of mining by asking the server about range, reading its replies and
 * turning them into prompts and an E-key toggle. Every accumulated second it sends a
 * CheckMiningRangeRpc, and MiningRangeResponseRpc replies set or clear the target held in this
 * system's fields. MiningResultRpc replies are shown as prompts. While mining is on and the player
 * stays in range, a MiningRequestRpc for the current target goes out on the key press and again
 * each time cooldownTime seconds accumulate.
 */
using Unity.Entities;
using Unity.NetCode;
using Unity.Burst;
using UnityEngine;
using Unity.Collections;

[WorldSystemFilter(WorldSystemFilterFlags.ClientSimulation)]
public partial struct ClientMiningSystem : ISystem
{
    /// <summary>
    /// Accumulates frame time and triggers the next range check once it reaches one second.
    /// </summary>
    private float updateTimer;
    private float miningTimer;
    /// <summary>
    /// Last InRange value from the server; its previous value is compared to detect leaving range.
    /// </summary>
    private bool isInRange;
    private bool isMining;
    /// <summary>
    /// Stops the "Press E" prompt being re-shown every frame; it is cleared when the target
    /// changes, mining starts or range is left.
    /// </summary>
    private bool promptShown;
    /// <summary>
    /// -1 means no target, and while it holds both the prompt and mining requests are suppressed.
    /// </summary>
    private int targetResourceId;
    private MineralType targetMineralType;
    /// <summary>
    /// Seconds between repeated mining requests; it is set only here.
    /// </summary>
    private float cooldownTime;

    public void OnCreate(ref SystemState state)
    {
        updateTimer = 0f;
        miningTimer = 0f;
        isInRange = false;
        isMining = false;
        promptShown = false;
        targetResourceId = -1;
        targetMineralType = MineralType.Crystal;
        cooldownTime = 3f;
    }

    public void OnUpdate(ref SystemState state)
    {
        updateTimer += state.WorldUnmanaged.Time.DeltaTime;

        // Trimite request la fiecare secundă
        if (updateTimer >= 1.0f)
        {
            // Reset to zero rather than reduced by one, so any overshoot is dropped: 1.02 s
            // becomes 0 and the next check comes a full second later.
            updateTimer = 0f;

            // The temporary buffer is played back at once, so the RPC entity exists this same
            // update; the Temp allocation needs the Dispose below.
            var ecb = new EntityCommandBuffer(Unity.Collections.Allocator.Temp);
            Entity rpcEntity = ecb.CreateEntity();
            ecb.AddComponent<CheckMiningRangeRpc>(rpcEntity, default);
            ecb.AddComponent<SendRpcCommandRequest>(rpcEntity, default);
            ecb.Playback(state.EntityManager);
            ecb.Dispose();
        }

        // Process response
        var responseEcb = new EntityCommandBuffer(Unity.Collections.Allocator.Temp);

        foreach (var (response, entity) in SystemAPI
            .Query<RefRO<MiningRangeResponseRpc>>()
            .WithEntityAccess())
        {
            // Previous state, so the leave-range reset runs only on an in-to-out change, not on
            // every out-of-range reply.
            bool wasInRange = isInRange;
            isInRange = response.ValueRO.InRange;

            if (isInRange)
            {
                // Verifică dacă este o resursă NOUĂ (diferită de cea curentă)
                if (targetResourceId != response.ValueRO.ResourceId)
                {
                    Debug.Log($"🔄 Resursă schimbată: {targetResourceId} -> {response.ValueRO.ResourceId}");
                    
                    // Resetează mining-ul pentru a accepta noua resursă
                    isMining = false;
                    miningTimer = 0f;
                    // A new target cancels active mining and restarts the timer, so a fresh E
                    // press is needed for the new resource.
                    targetResourceId = response.ValueRO.ResourceId;
                    targetMineralType = response.ValueRO.MineralType;
                    promptShown = false;

                    // Hidden here; since promptShown was cleared, the prompt block below shows
                    // "Press E" for the new target this same update.
                    InteractionPrompt.Instance?.HidePrompt();
                    Debug.Log($"🎯 Nouă țintă: {targetResourceId}, Type: {targetMineralType}");
                }
                else if (!isMining)
                {
                    // Aceeași resursă și nu minezi - primul răspuns
                    targetResourceId = response.ValueRO.ResourceId;
                    // The id is unchanged, so in practice this refreshes only the mineral type.
                    targetMineralType = response.ValueRO.MineralType;
                    Debug.Log($"📥 ClientMiningSystem: InRange={isInRange}, ResourceId={targetResourceId}, Type={targetMineralType}");
                }
                else
                {
                    // Aceeași resursă și MINEZI - păstrează ținta
                    Debug.Log($"⛏️ Mining activ, păstrez {targetResourceId}");
                }
            }
            else if (!isInRange && wasInRange)
            {
                // Ies din range
                promptShown = false;
                isMining = false;
                // -1 blocks the prompt and mining requests until an in-range reply sets a new
                // target.
                targetResourceId = -1;
                targetMineralType = MineralType.Crystal;

                InteractionPrompt.Instance?.HidePrompt();
                Debug.Log("❌ Ieșit din range! Resetare țintă.");
            }

            // Response entities cannot be destroyed during the query, so they are deferred to
            // responseEcb.
            responseEcb.DestroyEntity(entity);
        }

        foreach (var (result, entity) in SystemAPI
            .Query<RefRO<MiningResultRpc>>()
            .WithEntityAccess())
        {
            // Overwrites whatever prompt is showing, choosing the mined amount on success and a
            // depletion message otherwise.
            InteractionPrompt.Instance?.ShowPrompt(result.ValueRO.Success
                ? $"Mined {result.ValueRO.MineralsMined} {result.ValueRO.MineralType}"
                : $"No {result.ValueRO.MineralType} left");
            responseEcb.DestroyEntity(entity);
        }

        // Destroys every handled response and result entity together, so each reply is processed
        // once.
        responseEcb.Playback(state.EntityManager);
        responseEcb.Dispose();

        // Afișează prompt-ul mining pentru resursa SPECIFICĂ
        if (isInRange && !promptShown && !isMining && targetResourceId != -1)
        {
            // Set before showing, so the prompt appears once per target rather than every frame.
            promptShown = true;
            
            InteractionPrompt.Instance?.ShowPrompt($"Press E to mine {targetMineralType}");
            Debug.Log($"✅ Prompt afișat pentru {targetMineralType}");
        }

        // Detectează apăsare E pentru TOGGLE mining
        if (isInRange && UnityEngine.InputSystem.Keyboard.current != null)
        {
            if (UnityEngine.InputSystem.Keyboard.current.eKey.wasPressedThisFrame)
            {
                // Pressing E only toggles while in range; out of range the key is ignored.
                isMining = !isMining;

                if (isMining)
                {
                    // Restarting the timer puts the first repeat a full cooldownTime after the
                    // immediate request below.
                    miningTimer = 0f;
                    promptShown = false;

                    InteractionPrompt.Instance?.ShowPrompt($"Mining {targetMineralType}...");
                    Debug.Log($"⛏️ Mining STARTED! Țintă: {targetResourceId}, Type: {targetMineralType}");

                    // Trimite request de mining
                    if (targetResourceId != -1)
                    {
                        SendMiningRequest(ref state);
                    }
                }
                else
                {
                    // promptShown is already false, so the prompt block re-shows this text next
                    // frame and marks it shown.
                    InteractionPrompt.Instance?.ShowPrompt($"Press E to mine {targetMineralType}");
                    Debug.Log("⛏️ Mining STOPPED!");
                }
            }
        }

        // Mining activ - cooldown
        if (isMining && isInRange && targetResourceId != -1)
        {
            miningTimer += state.WorldUnmanaged.Time.DeltaTime;

            // At a steady 0.02 s per frame, 150 frames reach 3.0 s and send one request; the reset
            // drops any overshoot.
            if (miningTimer >= cooldownTime)
            {
                miningTimer = 0f;
                Debug.Log($"⛏️ Mining hit! ResourceId={targetResourceId}, Type={targetMineralType}");

                // Trimite mining request
                SendMiningRequest(ref state);
            }
        }
    }

    /// <summary>
    /// Sends only targetResourceId; the mineral type appears just in the log.
    /// </summary>
    private void SendMiningRequest(ref SystemState state)
    {
        var ecb = new EntityCommandBuffer(Unity.Collections.Allocator.Temp);
        Entity rpcEntity = ecb.CreateEntity();
        ecb.AddComponent(rpcEntity, new MiningRequestRpc { ResourceId = targetResourceId });
        ecb.AddComponent<SendRpcCommandRequest>(rpcEntity, default);
        ecb.Playback(state.EntityManager);
        ecb.Dispose();

        Debug.Log($"📤 MiningRequestRpc trimis cu ResourceId={targetResourceId}, Type={targetMineralType}");
    }
}
