using Avalonia.Controls;

namespace JetBrains.AvaloniaExternal.Host.BaseControls;

/// <summary>
/// A main view of an off-screen application, shown in a window of the IDE: the window's id and the
/// link of the protocol model its input comes through.
/// </summary>
public abstract class MainToolWindowControl : UserControl
{
  protected MainToolWindowControl(string id, string inputProtocolLink)
  {
    Id = id;
    InputProtocolLink = inputProtocolLink;
  }

  public string Id { get; }

  public string InputProtocolLink { get; }
}
