// Engine stand-in: Unity.Jobs JobHandle. Work scheduled in this stand-in runs when it is scheduled, so a handle
// stands for work that is already done.
namespace Unity.Jobs
{
    public struct JobHandle { }
}
