// Engine stand-in: Unity.Jobs JobHandle. Work scheduled in this stand-in runs when it is scheduled, so a handle
// stands for work that is already done and Complete has nothing left to wait for.
using Unity.Collections;

namespace Unity.Jobs
{
    public struct JobHandle
    {
        public readonly bool IsCompleted => true;

        public void Complete() { }

        public static JobHandle CombineDependencies(JobHandle job0, JobHandle job1) => default;

        public static JobHandle CombineDependencies(JobHandle job0, JobHandle job1, JobHandle job2) => default;

        public static JobHandle CombineDependencies(NativeArray<JobHandle> jobs) => default;
    }
}
