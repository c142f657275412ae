// Stand-in for the vendor platform's file system tracker: whether it watches the file system.
using JetBrains.Application.SynchronizationPoint;
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;

namespace JetBrains.Application.FileSystemTracker
{
  public class FileSystemTrackerImpl
  {
    public FileSystemTrackerImpl(Lifetime lifetime, SynchronizationPoints synchronizationPoints, IThreading threading)
    {
    }

    public virtual bool Enabled { get; set; } = true;
  }
}
