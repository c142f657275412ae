// Stand-in for the vendor platform's CompositeIconId: the icon made of others drawn over each other.
using JetBrains.UI.Icons;

namespace JetBrains.Application.UI.Icons.ComposedIcons
{
  public sealed class CompositeIconId : IconId
  {
    public CompositeIconId(System.Collections.Generic.IList<IconId> parts) { Parts = parts; }
    public System.Collections.Generic.IList<IconId> Parts { get; }
  }
}
