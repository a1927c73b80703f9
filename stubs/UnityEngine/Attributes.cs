// Stand-in for the UnityEngine attributes src uses (Unity 4 API).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
}
