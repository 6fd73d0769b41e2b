// Stand-in for the Unity engine's inspector attributes the game's files carry, and TextAsset (bytes of a text or binary asset).
using System;
using System.Text;

namespace UnityEngine
{
    public sealed class SerializeField : Attribute { }
    public sealed class HideInInspector : Attribute { }
    public sealed class SelectionBaseAttribute : Attribute { }
    public abstract class PropertyAttribute : Attribute { }

    public sealed class TooltipAttribute : PropertyAttribute
    {
        public readonly string tooltip;
        public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
    }

    public sealed class HeaderAttribute : PropertyAttribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    public class TextAsset : Object
    {
        public TextAsset() : this("") { }
        public TextAsset(string text) { bytes = Encoding.UTF8.GetBytes(text); }
        public byte[] bytes { get; set; }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
    }
}
