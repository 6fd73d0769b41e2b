// Stand-in for the Unity engine's inspector attributes the game's files carry, and TextAsset (bytes of a text or binary asset).
using System;

namespace UnityEngine
{
    public sealed class SerializeField : Attribute { }
    public sealed class HideInInspector : Attribute { }
    public sealed class SelectionBaseAttribute : Attribute { }
    public abstract class PropertyAttribute : Attribute { }

    public sealed class TooltipAttribute : PropertyAttribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    public sealed class HeaderAttribute : PropertyAttribute
    {
        public HeaderAttribute(string header) { }
    }

    public class TextAsset : Object
    {
        public byte[] bytes { get; set; }
    }
}
