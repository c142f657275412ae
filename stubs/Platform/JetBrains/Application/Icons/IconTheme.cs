// Stand-in for the vendor platform's IconTheme: the aspects of a theme, by weight.
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.Application.Icons
{
  public sealed class IconTheme
  {
    private IconTheme(IReadOnlyList<IconThemeAspect> aspects) { Aspects = aspects; }

    public IReadOnlyList<IconThemeAspect> Aspects { get; }

    public static IconTheme FromAspectsUnsorted(IEnumerable<IconThemeAspect> aspects) => new IconTheme(aspects.OrderByDescending(aspect => aspect.Weight).ToList());
  }
}
