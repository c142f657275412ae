// Stand-in for the vendor platform's FileSystemChange: a batch of changes of the file system that
// the tracker dispatches to its listeners.
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.Application.FileSystemTracker
{
  public sealed class FileSystemChange
  {
    public FileSystemChange(IList<FileSystemChangeDelta> deltas) => Deltas = deltas;

    public IList<FileSystemChangeDelta> Deltas { get; }

    /// <summary>Every delta of the batch, the nested ones too.</summary>
    public IEnumerable<FileSystemChangeDelta> GetFlattenedDeltas() => Deltas.SelectMany(d => d.GetFlattenedDeltas());
  }
}
