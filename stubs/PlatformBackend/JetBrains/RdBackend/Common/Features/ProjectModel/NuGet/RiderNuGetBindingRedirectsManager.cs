// Stand-in for the vendor backend's RiderNuGetBindingRedirectsManager, which writes the binding
// redirects of the projects queued to it into their configuration files and tells when it has
// finished. Working out which redirects a project needs reads the metadata of every assembly the
// project references, an engine that is not part of this build, so that refuses.
using System;
using System.Collections.Generic;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.ProjectModel.NuGet.Runtime;

namespace JetBrains.RdBackend.Common.Features.ProjectModel.NuGet
{
  [SolutionComponent]
  public class RiderNuGetBindingRedirectsManager
  {
    private readonly List<IProject> myQueued = new List<IProject>();

    public FinishSignal Finish { get; } = new FinishSignal();

    public void AddProject(IProject project)
    {
      lock (myQueued) myQueued.Add(project);
    }

    public IEnumerable<AssemblyBinding> GetRequiredBindingRedirects(IProject project) =>
      throw new NotSupportedException($"Cannot work out the binding redirects of {project.Name}: the assembly metadata engine is not part of this build.");

    /// <summary>Writes the redirects of the queued projects, then tells that it has finished.</summary>
    public void Execute()
    {
      IProject[] projects;
      lock (myQueued)
      {
        projects = myQueued.ToArray();
        myQueued.Clear();
      }
      try
      {
        foreach (var project in projects) GetRequiredBindingRedirects(project);
      }
      finally
      {
        Finish.Fire(null);
      }
    }

    /// <summary>The signal of a finished run, which a caller can wait for once.</summary>
    public sealed class FinishSignal : Signal<object>
    {
      public void AdviseOnce(Lifetime lifetime, Action<object> handler) => ReactiveEx.AdviseOnce(this, lifetime, handler);
    }
  }
}
