// Stand-in for the vendor platform's IAvaloniaActionRunner: what runs the IDE's actions from an
// Avalonia view.
namespace JetBrains.UI.Avalonia.Actions
{
  public interface IAvaloniaActionRunner
  {
  }
}
