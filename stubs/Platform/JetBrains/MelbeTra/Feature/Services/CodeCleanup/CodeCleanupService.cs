// Stand-in for the vendor platform's CodeCleanupService: the built-in profiles of the code cleanup, and the signal
// that a whole-file cleanup goes on after its files were saved.
using JetBrains.Application;
using JetBrains.Collections.Viewable;
using JetBrains.Core;

namespace JetBrains.MelbeTra.Feature.Services.CodeCleanup
{
  [ShellComponent]
  public class CodeCleanupService
  {
    public enum DefaultProfileType
    {
      REFORMAT
    }

    public Signal<Unit> WholeFileCleanupCompletedAfterSave { get; } = new Signal<Unit>();
  }
}
