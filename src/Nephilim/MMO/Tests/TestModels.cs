/*
 * Plain mutable models for a quest and its ordered objectives, where each objective names an event
 * type, a target and a count to reach.
 */
using System.Collections.Generic;

namespace Nephilim.MMO.Tests
{
    public class QuestObjective
    {
        public string ObjectiveId { get; set; }
        public string RequiredEventType { get; set; }
        public string TargetId { get; set; }
        public int RequiredAmount { get; set; }
        public string Description { get; set; }
    }

    public class QuestDefinition
    {
        public string QuestId { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// This list is not initialized here, so it stays null until a caller assigns one.
        /// </summary>
        public List<QuestObjective> Objectives { get; set; }
        public string NpcId { get; set; }
        public int RewardXP { get; set; }
        public int MinLevel { get; set; }
        public int MaxLevel { get; set; }
        public bool IsRepeatable { get; set; }
    }
}
