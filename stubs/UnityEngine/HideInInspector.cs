// Stand-in for Unity's UnityEngine.HideInInspector: marks a field the editor does not show.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }
}
