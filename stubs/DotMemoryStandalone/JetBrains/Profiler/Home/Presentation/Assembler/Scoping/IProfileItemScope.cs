// Stand-in for the profilers' home user interface: the scope of one profile item of the profilers' home view, which builds its components.
namespace JetBrains.Profiler.Home.Presentation.Assembler.Scoping
{
  public interface IProfileItemScope
  {
    T Create<T>();
  }
}
