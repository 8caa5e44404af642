// Stand-in for Unity's script attributes: markers only, read by the stand-in's Instantiate.
using System;

namespace UnityEngine
{
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type type;

        public RequireComponent(Type type)
        {
            this.type = type;
        }
    }
}
