// Stand-in for the vendor platform's IThreading: the shell's threading services.
using JetBrains.Application.Threading.Tasks;

namespace JetBrains.Application.Threading
{
  public interface IThreading
  {
    ITaskHost Tasks { get; }
    /// <summary>The dispatcher of the shell's main thread.</summary>
    JetBrains.Threading.JetDispatcher Dispatcher { get; }
  }
}
