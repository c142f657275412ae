// Stand-in for the vendor platform's ClipboardFactory: the clipboard of an off-screen application,
// which reaches the IDE's clipboard through its window management. The IDE's clipboard is not
// here; Avalonia lets no other code implement a clipboard, so this hands on the clipboard that
// Avalonia's platform registered, if any.
using Avalonia;
using Avalonia.Input.Platform;
using JetBrains.AvaloniaExternal.Host;
using JetBrains.Rider.Model;

namespace JetBrains.UI.Avalonia.Ide.Application.Rider
{
  public static class ClipboardFactory
  {
    public static IClipboard Create(JetBrains.AvaloniaExternal.Host.WindowManagementModel model) => AvaloniaLocator.Current.GetService<IClipboard>();
  }
}
