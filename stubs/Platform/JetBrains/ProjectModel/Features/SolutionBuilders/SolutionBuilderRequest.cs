// Stand-in for the vendor platform's SolutionBuilderRequest: a build of some projects of the
// solution, its output, and how it ended.
using System;
using System.Collections.Generic;
using JetBrains.DataFlow;
using JetBrains.ProjectModel.ProjectsHost;

namespace JetBrains.ProjectModel.Features.SolutionBuilders
{
  public class SolutionBuilderRequest
  {
    private readonly List<Action<SolutionBuilderRequest>> myCompleted = new List<Action<SolutionBuilderRequest>>();
    private bool myIsCompleted;

    public BuildMode BuildMode { get; set; }
    public IProjectMark[] BuildOnlyProjectMarks { get; set; }
    public CompilationOrder CompilationOrder { get; set; }

    /// <summary>Each line of the build's output, and whether it tells of an error.</summary>
    public Action<string, bool> OutputEvent { get; set; }

    public IProperty<bool> HasErrors { get; } = new Property<bool>("HasErrors") { Value = false };
    public IProperty<bool> HasCancelled { get; } = new Property<bool>("HasCancelled") { Value = false };

    /// <summary>Runs the handler when the build ends (now if it has).</summary>
    public void OnCompleted(Action<SolutionBuilderRequest> handler)
    {
      lock (myCompleted)
      {
        if (!myIsCompleted)
        {
          myCompleted.Add(handler);
          return;
        }
      }
      handler(this);
    }

    public void Complete()
    {
      List<Action<SolutionBuilderRequest>> handlers;
      lock (myCompleted)
      {
        myIsCompleted = true;
        handlers = new List<Action<SolutionBuilderRequest>>(myCompleted);
      }
      foreach (var handler in handlers) handler(this);
    }
  }
}
