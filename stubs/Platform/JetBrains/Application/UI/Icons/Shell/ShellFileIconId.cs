// Stand-in for the vendor platform's ShellFileIconId: the icon that the system shows for files of an extension.
using JetBrains.UI.Icons;

namespace JetBrains.Application.UI.Icons.Shell
{
  public sealed class ShellFileIconId : IconId
  {
    public ShellFileIconId(string extensionWithDot) { ExtensionWithDot = extensionWithDot; }
    public string ExtensionWithDot { get; }
  }
}
