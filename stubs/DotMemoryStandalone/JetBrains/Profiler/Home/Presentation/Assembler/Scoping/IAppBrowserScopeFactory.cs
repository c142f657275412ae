// Stand-in for the profilers' home user interface: the scope of the profilers' home view, which builds its components.
namespace JetBrains.Profiler.Home.Presentation.Assembler.Scoping
{
  public interface IAppBrowserScopeFactory
  {
    T Create<T>();
  }
}
