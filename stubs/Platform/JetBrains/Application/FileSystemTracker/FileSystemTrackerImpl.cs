// Stand-in for the vendor platform's file system tracker: whether it watches the file system, and
// the changes dispatched to the shell's listeners (also while it does not watch: those are the
// changes that the shell makes itself).
using JetBrains.Application.SynchronizationPoint;
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;

namespace JetBrains.Application.FileSystemTracker
{
  public class FileSystemTrackerImpl : IFileSystemTracker
  {
    public FileSystemTrackerImpl(Lifetime lifetime, SynchronizationPoints synchronizationPoints, IThreading threading)
    {
    }

    public virtual bool Enabled { get; set; } = true;

    public ISignal<FileSystemEventPathTrie> Changes { get; } = new Signal<FileSystemEventPathTrie>();

    public void DispatchChange(FileSystemEventPathTrie changes)
    {
      Changes.Fire(changes);
    }
  }
}
