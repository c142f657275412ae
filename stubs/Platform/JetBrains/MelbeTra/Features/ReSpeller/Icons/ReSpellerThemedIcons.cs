// Stand-in for the vendor platform's ReSpellerThemedIcons: the ids of the spell checker's icons.

namespace JetBrains.MelbeTra.Features.ReSpeller.Icons
{
  public static class ReSpellerThemedIcons
  {
    public sealed class ReSpellerIcon : JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsClass
    {
      public static readonly JetBrains.UI.Icons.IconId Id = new JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsId(typeof(ReSpellerIcon));
    }
  }
}
