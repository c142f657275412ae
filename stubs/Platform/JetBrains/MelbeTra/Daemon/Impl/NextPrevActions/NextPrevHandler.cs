// Stand-in for the vendor platform's NextPrevHandler: finds the next or previous error from the
// caret of the active editor.
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Daemon.Impl.NextPrevActions
{
  public abstract class NextPrevHandler
  {
    protected NextPrevHandler(bool isNext) { IsNext = isNext; }

    public bool IsNext { get; }

    /// <summary>The file, offset and message of the error found; false where there is none.</summary>
    public abstract bool FindTarget(out IPsiSourceFile sourceFile, out int offset, out string message);
  }
}
