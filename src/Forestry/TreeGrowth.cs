/*
 * Grows trees in discrete steps and shows that growth as size. In the server world, each tree's
 * timer collects frame time, and every full tick interval adds one step value to its growth until
 * it reaches 1. In the client world, growth is clamped to 0..1 and interpolates a uniform scale
 * between ScaleMin and ScaleMax. Both systems work on the same TreeGrowthState component and
 * update only while some entity has TreeTag.
 */
using Unity.Entities;
using Unity.Mathematics;

namespace Forestry
{
    // =========================================================
    // Server: avansează progresul pe pași
    // =========================================================

    [UpdateInGroup(typeof(SimulationSystemGroup))]
    [WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation)]
    public partial struct ServerTreeGrowthSystem : ISystem
    {
        public void OnCreate(ref SystemState state)
        {
            state.RequireForUpdate<TreeTag>();
        }

        public void OnUpdate(ref SystemState state)
        {
            float dt = state.WorldUnmanaged.Time.DeltaTime;

            foreach (var (growth, timer, config) in
                     SystemAPI.Query<RefRW<TreeGrowthState>, RefRW<TreeGrowthTimer>, RefRO<TreeGrowthConfig>>())
            {
                if (growth.ValueRO.Value >= 1f)
                    continue; // copac matur

                float interval = config.ValueRO.TickIntervalSeconds;
                // A zero or negative interval is skipped because subtracting it would never drain
                // the accumulator in the catch-up loop below.
                if (interval <= 0f)
                    continue;

                // Leftover time carries over between frames, and a long frame can apply several
                // steps: an interval of 10 s and an accumulator of 25 s give two steps with 5 s
                // left.
                timer.ValueRW.Accumulator += dt;

                // Avansăm câte pași au acumulat N × interval
                while (timer.ValueRW.Accumulator >= interval && growth.ValueRO.Value < 1f)
                {
                    timer.ValueRW.Accumulator -= interval;
                    growth.ValueRW.Value += config.ValueRO.StepValue;
                }

                // Protecție împotriva valorii > 1
                growth.ValueRW.Value = math.saturate(growth.ValueRW.Value);
            }
        }
    }

    // =========================================================
    // Client: actualizează scara vizuală pe baza progresului
    // =========================================================

    /// <summary>
    /// Scara uniformă interpolează între ScaleMin și ScaleMax pe baza progresului.
    /// </summary>
    [UpdateInGroup(typeof(SimulationSystemGroup))]
    [WorldSystemFilter(WorldSystemFilterFlags.ClientSimulation)]
    public partial struct ClientTreeVisualSystem : ISystem
    {
        public void OnCreate(ref SystemState state)
        {
            state.RequireForUpdate<TreeTag>();
        }

        public void OnUpdate(ref SystemState state)
        {
            foreach (var (growth, config, transform) in
                     SystemAPI.Query<RefRO<TreeGrowthState>, RefRO<TreeGrowthConfig>, RefRW<global::Unity.Transforms.LocalTransform>>())
            {
                float progress = math.saturate(growth.ValueRO.Value);
                // With ScaleMin 0.1, ScaleMax 1 and progress 0.4, this yields 0.1 + 0.9 × 0.4 =
                // 0.46.
                float scale = math.lerp(config.ValueRO.ScaleMin, config.ValueRO.ScaleMax, progress);
                transform.ValueRW.Scale = scale;
            }
        }
    }
}
