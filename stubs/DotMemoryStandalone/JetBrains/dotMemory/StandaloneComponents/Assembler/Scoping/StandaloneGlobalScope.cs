// Stand-in for the memory profiler's standalone application: its global scope, the container that
// its components are built in. It holds this machine's host manager, the pipe through which a
// workspace to open is handed to the application, the scope of the profilers' home view, and
// the theme loader, action runner and dialog service of its views.
using BeatyBit.Armature;
using BeatyBit.Armature.Core;
using JetBrains.Common.Util.DataPipes;
using JetBrains.dotMemory.Core;
using JetBrains.dotMemory.Presentation.Standalone.ProfilingSession.Workspace;
using JetBrains.Profiler.Home.Presentation.Assembler.Scoping;
using JetBrains.Profiler.Home.GUI.Avalonia.Services;
using JetBrains.Profiler.Home.Presentation.Common.Controls.Dialogs;
using JetBrains.Profiler.Host;
using JetBrains.UI.Avalonia.Actions;
using JetBrains.UI.Avalonia.OldTheming;

namespace JetBrains.dotMemory.StandaloneComponents.Assembler.Scoping
{
  public class StandaloneGlobalScope
  {
    public StandaloneGlobalScope()
    {
      Builder = new Builder();
      Builder.Treat<IHostManager>().AsCreated<LocalHostManager>().AsSingleton();
      Builder.Treat<IDataController<WithCatch<WorkspaceOrigin>>>().AsCreatedWith(DataProviders.CreateWithoutValue<WithCatch<WorkspaceOrigin>>).AsSingleton();
      Builder.Treat<CurrentDmInstanceOpenedWorkspaces>().AsIs().AsSingleton();
      Builder.Treat<IAppBrowserScopeFactory>().AsCreatedWith(() => new AppBrowserScope(Builder)).AsSingleton();
      Builder.Treat<IThemeLoader>().AsCreated<ThemeLoader>().AsSingleton();
      Builder.Treat<IAvaloniaActionRunner>().AsCreated<AvaloniaActionRunner>().AsSingleton();
      Builder.Treat<IDialogService>().AsCreated<DialogService>().AsSingleton();
    }

    public Builder Builder { get; }

    public T Create<T>() => Builder.Build<T>();
  }
}
