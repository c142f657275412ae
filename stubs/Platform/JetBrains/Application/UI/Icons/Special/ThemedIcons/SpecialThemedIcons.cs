// Stand-in for the vendor platform's SpecialThemedIcons: the ids of the shell's special icons.

namespace JetBrains.Application.UI.Icons.Special.ThemedIcons
{
  public static class SpecialThemedIcons
  {
    public sealed class InvalidIcon : JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsClass
    {
      public static readonly JetBrains.UI.Icons.IconId Id = new JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsId(typeof(InvalidIcon));
    }

    public sealed class Placeholder : JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsClass
    {
      public static readonly JetBrains.UI.Icons.IconId Id = new JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsId(typeof(Placeholder));
    }
  }
}
