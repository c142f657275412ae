// Stand-in for the vendor platform's ShortcutManager: where shortcuts work.

namespace JetBrains.Application.Shortcuts
{
  public static class ShortcutManager
  {
    public enum ShortcutScope
    {
      Global,
      TextEditor
    }
  }
}
