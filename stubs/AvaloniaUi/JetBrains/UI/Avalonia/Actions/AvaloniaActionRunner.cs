// Stand-in for the vendor platform's runner of the IDE's actions from an Avalonia view; the IDE's
// actions are run through RemoteAction here.
namespace JetBrains.UI.Avalonia.Actions
{
  public class AvaloniaActionRunner : IAvaloniaActionRunner
  {
  }
}
