// Stand-in for the vendor platform's ILookupItem: an item of a completion list.
namespace JetBrains.MelbeTra.Feature.Services.CodeCompletion.Infrastructure.LookupItems
{
  public interface ILookupItem
  {
    /// <summary>Whether completing the item may run without holding the editor's updates.</summary>
    bool AsyncBehaviorAllowed { get; }
    /// <summary>The text that the list shows for the item.</summary>
    JetBrains.UI.RichText.RichText DisplayName => new JetBrains.UI.RichText.RichText(ToString());
    JetBrains.UI.Icons.IconId Image => null;
  }
}
