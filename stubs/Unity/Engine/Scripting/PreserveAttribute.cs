// Engine stand-in: UnityEngine.Scripting.PreserveAttribute (keeps code from stripping; nothing strips here).
using System;

namespace UnityEngine.Scripting
{
    [AttributeUsage(AttributeTargets.All, Inherited = false)]
    public class PreserveAttribute : Attribute { }
}
