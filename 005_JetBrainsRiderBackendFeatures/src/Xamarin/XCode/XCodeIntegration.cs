using System;
using System.Diagnostics;
using System.Linq;
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;

namespace JetBrains.Rider.Backend.Features.Xamarin.XCode
{
  /// <summary>
  /// The running Xcode that edits an exported project. Xcode is a program of macOS that the backend
  /// does not drive here: its documents are saved by Xcode itself, so a save goes on at once, on the
  /// main thread; whether it runs is asked of the machine's processes.
  /// </summary>
  [SolutionComponent]
  public class XCodeIntegration
  {
    private readonly Lifetime myLifetime;
    private readonly IShellLocks myLocks;

    public XCodeIntegration(Lifetime lifetime, IShellLocks locks)
    {
      myLifetime = lifetime;
      myLocks = locks;
    }

    public void SaveXCodeProject(Action onSaved) => myLocks.ExecuteOrQueue(myLifetime, "Xcode project saved", onSaved);

    public bool IsXCodeRunning() => Process.GetProcessesByName("Xcode").Any();
  }
}
