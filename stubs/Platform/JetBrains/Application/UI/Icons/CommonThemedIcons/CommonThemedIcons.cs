// Stand-in for the vendor platform's CommonThemedIcons: the ids of the shell's common icons, one
// class each, named by the pages and actions that show them.
namespace JetBrains.Application.UI.Icons.CommonThemedIcons
{
  public static class CommonThemedIcons
  {
    public sealed class Abort
    {
    }

    public sealed class Warning
    {
      public static JetBrains.UI.Icons.IconId Id { get; } = new JetBrains.UI.Icons.IconId("Warning");
    }
  }
}
