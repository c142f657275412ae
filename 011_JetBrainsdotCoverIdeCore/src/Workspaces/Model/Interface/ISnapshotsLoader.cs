/*
 * Declares a boolean property that callers can observe to learn when loading has finished.
 */
using JetBrains.DataFlow;

namespace JetBrains.dotCover.Ide.Core.Workspaces.Model.Interface
{
  public interface ISnapshotsLoader
  {
    IProperty<bool> LoadingFinished { get; }
  }
}
