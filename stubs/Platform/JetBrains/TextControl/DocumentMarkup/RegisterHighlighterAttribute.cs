// Stand-in for the vendor platform's RegisterHighlighterAttribute: registers a highlighter's
// attribute id with how it is shown (its effect, group, layer and the id it falls back to).
using System;

namespace JetBrains.TextControl.DocumentMarkup
{
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly, AllowMultiple = true)]
  public sealed class RegisterHighlighterAttribute : Attribute
  {
    public RegisterHighlighterAttribute(string id) { AttributeId = id; }

    public string AttributeId { get; }
    public EffectType EffectType { get; set; }
    public string GroupId { get; set; }
    public int Layer { get; set; }
    public bool TransmitUpdates { get; set; }
    public string FallbackAttributeId { get; set; }

    /// <summary>The gutter mark that a highlighter of the id shows (an IconGutterMarkType).</summary>
    public Type GutterMarkType { get; set; }

    /// <summary>The highlighter's colors (#RRGGBB, for the light and the dark theme) and font style.</summary>
    public string ForegroundColor { get; set; }
    public string BackgroundColor { get; set; }
    public string DarkForegroundColor { get; set; }
    public string DarkBackgroundColor { get; set; }
    public FontStyle FontStyle { get; set; }

    /// <summary>The name the IDE shows for the highlighter: a text of a resource class.</summary>
    public Type RiderPresentableNameResourceType { get; set; }
    public string RiderPresentableNameResourceName { get; set; }
  }
}
