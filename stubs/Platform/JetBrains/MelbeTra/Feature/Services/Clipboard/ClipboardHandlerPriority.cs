// Stand-in for the vendor platform's ClipboardHandlerPriority: the order in which paste handlers run.
namespace JetBrains.MelbeTra.Feature.Services.Clipboard
{
  public enum ClipboardHandlerPriority
  {
    SOLUTION_FEATURE
  }
}
