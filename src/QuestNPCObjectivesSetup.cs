using System.Collections.Generic;

/// <summary>
/// Example: How to setup NPC objectives programmatically.
/// This shows the training flow where players must plant saplings and deliver them to NPCs.
/// </summary>
public class QuestNPCObjectivesSetup
{
    /// <summary>
    /// Create the complete Quest 1 objective chain:
    /// 1. Receive items from NPC Jimbei (delivery objective)
    /// 2. Plant 10 saplings (action objective)
    /// 3. Return to NPC Jimbei (final objective)
    /// </summary>
    public static List<ObjectiveData> SetupTreePlantingQuestObjectives()
    {
        // Each call builds a new list, so callers may change it freely. List order is the step
        // order. Keep every objectiveId unique within the list.
        return new List<ObjectiveData>
        {
            // Step 1: Receive items from the NPC
            new ObjectiveData
            {
                // The receive and return steps complete on one event each. Only planting needs 10.
                objectiveId = "q1_receive_saplings",
                description = "Receive saplings from Elder Mr. Jimbei",
                requiredAmount = 1,
                eventType = "ItemReceived", // Special event type for item delivery
                targetId = "npc_jimbei" // Player must talk to this NPC first
            },
            
            // Step 2: Plant the trees
            new ObjectiveData
            {
                objectiveId = "q1_plant_saplings",
                description = "Plant 10 saplings",
                requiredAmount = 10,
                eventType = "TreePlanted", // Matches action in PlantingController OnAction()
                targetId = "sapling" // Item type that was granted
            },
            
            // Step 3: Deliver back to the NPC
            new ObjectiveData
            {
                objectiveId = "q1_deliver_status",
                description = "Return to Elder Mr. Jimbei with your planting status",
                requiredAmount = 1,
                eventType = "CheckStatus", // Matches checkStatusSociety in PlantingController
                targetId = "npc_jimbei" // Player returns to this NPC to deliver
            }
        };
    }

    /// <summary>
    /// Create a delivery training quest (simpler example):
    /// Get quest item → Deliver to another NPC
    /// </summary>
    public static List<ObjectiveData> SetupDeliveryTrainingObjectives(string itemId, int itemAmount, string deliveryNPC)
    {
        // itemId goes into both ids. For example, "crate" gives "train_receive_crate" and
        // "train_deliver_crate", so two chains for the same item share ids.
        return new List<ObjectiveData>
        {
            // Step 1: Receive item from first NPC
            new ObjectiveData
            {
                // The receive step needs itemAmount events, but the delivery step needs one
                // whatever the amount. An itemAmount of 0 yields a receive step requiring 0.
                objectiveId = $"train_receive_{itemId}",
                description = $"Receive {itemAmount}x {itemId}",
                requiredAmount = itemAmount,
                eventType = "ItemReceived",
                targetId = "npc_1" // First NPC
            },
            
            // Step 2: Deliver to second NPC
            new ObjectiveData
            {
                objectiveId = $"train_deliver_{itemId}",
                description = $"Deliver {itemAmount}x {itemId} to {deliveryNPC}",
                requiredAmount = 1,
                eventType = "ItemDelivered",
                targetId = deliveryNPC // Second NPC
            }
        };
    }

    /// <summary>
    /// Example: Mining training quest
    /// </summary>
    public static List<ObjectiveData> SetupMiningTrainingObjectives()
    {
        // The mining target is the lowercase string "copper", not the MineralType member name
        // Copper.
        return new List<ObjectiveData>
        {
            new ObjectiveData
            {
                // These ids are fixed strings. Two calls return lists with identical ids.
                objectiveId = "mining_tool_delivery",
                description = "Get the Mining Tool from Chief Engineer",
                requiredAmount = 1,
                eventType = "ItemReceived",
                targetId = "npc_engineer"
            },
            new ObjectiveData
            {
                objectiveId = "mining_collect_copper",
                description = "Mine 5 copper ore",
                requiredAmount = 5,
                eventType = "MineralMined",
                targetId = "copper"
            },
            new ObjectiveData
            {
                objectiveId = "mining_return",
                description = "Return ore to Chief Engineer",
                requiredAmount = 1,
                eventType = "ItemDelivered",
                targetId = "npc_engineer"
            }
        };
    }
}
