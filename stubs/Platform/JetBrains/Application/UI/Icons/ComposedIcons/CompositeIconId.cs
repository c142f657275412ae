// Stand-in for the vendor platform's CompositeIconId: icons drawn one over another, the first at
// the bottom.
using System.Collections.Generic;
using System.Linq;
using JetBrains.UI.Icons;

namespace JetBrains.Application.UI.Icons.ComposedIcons
{
  public sealed class CompositeIconId : IconId
  {
    private CompositeIconId(List<IconId> icons) : base(string.Join("+", icons.Select(i => i.Name))) { Icons = icons; }

    public IReadOnlyList<IconId> Icons { get; }

    public static IconId Compose(params IconId[] icons) => icons.Length == 1 ? icons[0] : new CompositeIconId(icons.ToList());

    public CompositeIconId(IList<IconId> parts) : this(parts.ToList()) { }
    public IReadOnlyList<IconId> Parts => Icons;
  }
}
