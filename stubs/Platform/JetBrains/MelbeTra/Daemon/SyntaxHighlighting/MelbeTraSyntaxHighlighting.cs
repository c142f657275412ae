// Stand-in for the vendor platform's syntax highlighting: a range of a document shown with the attributes of an id, with its
// tooltip; its group is the syntax highlightings' group.
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Feature.Services.Daemon;

namespace JetBrains.MelbeTra.Daemon.SyntaxHighlighting
{
  public class MelbeTraSyntaxHighlighting : ICustomAttributeIdHighlighting
  {
    private readonly DocumentRange myRange;

    public MelbeTraSyntaxHighlighting(string attributeId, string toolTip, DocumentRange range)
    {
      AttributeId = attributeId;
      ToolTip = toolTip;
      myRange = range;
    }

    public string AttributeId { get; }
    public string ToolTip { get; }
    public string ErrorStripeToolTip => ToolTip;
    public bool IsValid() => myRange.IsValid();
    public DocumentRange CalculateRange() => myRange;

    /// <summary>The group of the syntax highlightings.</summary>
    public static class MelbeTraSyntaxHighlightings
    {
    }
  }
}
