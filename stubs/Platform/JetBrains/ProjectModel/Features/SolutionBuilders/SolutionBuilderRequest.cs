// Stand-in for the vendor platform's SolutionBuilderRequest: a build of some projects of the
// solution with a target, its run state, its result and the output its build wrote.
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Platform.BuildEvents;

namespace JetBrains.ProjectModel.Features.SolutionBuilders
{
  public sealed class SolutionBuilderRequest
  {
    private readonly List<(OutputKind Kind, string Message, IProject Project)> myOutput = new List<(OutputKind, string, IProject)>();

    public SolutionBuilderRequest(Lifetime lifetime, IBuildSessionTarget target, IEnumerable<IProject> projects, SolutionBuilderRequestSilentMode silentMode)
    {
      Lifetime = lifetime;
      Target = target;
      SilentMode = silentMode;
      Projects = projects.Select(p => new SolutionBuilderRequestProject(p)).ToList();
    }

    public Guid RequestId { get; } = Guid.NewGuid();
    public Lifetime Lifetime { get; }
    public IBuildSessionTarget Target { get; }
    public SolutionBuilderRequestSilentMode SilentMode { get; }
    public IReadOnlyList<SolutionBuilderRequestProject> Projects { get; }
    public IProperty<BuildRunState> State { get; } = new Property<BuildRunState>("SolutionBuilderRequest.State", BuildRunState.NOT_STARTED);
    public IProperty<bool> HasErrors { get; } = new Property<bool>("SolutionBuilderRequest.HasErrors", false);
    public IProperty<bool> HasWarnings { get; } = new Property<bool>("SolutionBuilderRequest.HasWarnings", false);
    public IProperty<bool> HasCancelled { get; } = new Property<bool>("SolutionBuilderRequest.HasCancelled", false);

    /// <summary>The messages of the build's output, in order.</summary>
    public IReadOnlyList<(OutputKind Kind, string Message, IProject Project)> Output { get { lock (myOutput) return myOutput.ToList(); } }

    public void AddOutputBuildMessage(OutputKind kind, string message, IProject project)
    {
      lock (myOutput) myOutput.Add((kind, message, project));
    }

    public override string ToString() => $"{Target} of {Projects.Count} project(s), {State.Value}";
  }
}
