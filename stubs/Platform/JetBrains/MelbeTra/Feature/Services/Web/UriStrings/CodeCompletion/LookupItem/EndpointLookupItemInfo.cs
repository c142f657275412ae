// Stand-in for the vendor platform's EndpointLookupItemInfo: what a completion item of a URL shows and
// inserts.
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.UI.Icons;

namespace JetBrains.MelbeTra.Feature.Services.Web.UriStrings.CodeCompletion.LookupItem
{
  public class EndpointLookupItemInfo
  {
    public EndpointLookupItemInfo(IReadOnlyList<EndpointLookupItemPart> parts, [CanBeNull] ITreeNode literal, [CanBeNull] string description, [CanBeNull] IconId icon)
    {
      Parts = parts;
      Literal = literal;
      Description = description;
      Icon = icon;
    }

    public IReadOnlyList<EndpointLookupItemPart> Parts { get; }
    /// <summary>The string literal that the item completes.</summary>
    public ITreeNode Literal { get; }
    public string Description { get; }
    public IconId Icon { get; }
  }
}
