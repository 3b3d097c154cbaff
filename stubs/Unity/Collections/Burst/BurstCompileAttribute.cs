// Engine stand-in: Unity.Burst attributes. There is no Burst compiler here: marked code runs as ordinary .NET code,
// and [BurstDiscard] methods run too (they are only dropped from Burst-compiled code).
using System;

namespace Unity.Burst
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Assembly)]
    public class BurstCompileAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public class BurstDiscardAttribute : Attribute
    {
    }
}
