// Stand-in for the vendor platform's DesignSystemIcons: the design system's icons, by id.
namespace JetBrains.UI.Design
{
  public static class DesignSystemIcons
  {
    public static class InformationIcons16
    {
      public static readonly JetBrains.UI.Icons.IconId Id = new JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsId(typeof(InformationIcons16));
    }
  }
}
