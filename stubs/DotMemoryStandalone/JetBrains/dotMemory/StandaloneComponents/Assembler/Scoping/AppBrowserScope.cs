// Stand-in for the memory profiler's standalone application: the scope of the profilers' home view
// and of a profile item in it, built on its parent's container; a profile item's scope has this
// machine's host.
using BeatyBit.Armature;
using BeatyBit.Armature.Core;
using JetBrains.Profiler.Home.GUI.Avalonia.Services;
using JetBrains.Profiler.Home.Presentation.Assembler.Scoping;
using JetBrains.Profiler.Home.Presentation.Interface.Services;

namespace JetBrains.dotMemory.StandaloneComponents.Assembler.Scoping
{
  public class AppBrowserScope : IAppBrowserScopeFactory, IProfileItemScope
  {
    private readonly Builder myBuilder;

    public AppBrowserScope(Builder parent)
    {
      myBuilder = new Builder(parent);
      myBuilder.Treat<IProfileItemScope>().AsCreatedWith(() => new AppBrowserScope(myBuilder)).AsSingleton();
      myBuilder.Treat<IHostProvider>().AsCreated<LocalHostProvider>().AsSingleton();
    }

    public T Create<T>() => myBuilder.Build<T>();
  }
}
