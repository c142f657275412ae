// Stand-in for the vendor platform's SolutionBuilderRequest: a build of some projects of the
// solution with a target, its run state, its result and the output its build wrote; a request
// made with no target builds the projects of its marks in its build mode, and tells of its end. Its
// output messages are also kept in its events storage file, a line each.
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Platform.BuildEvents;
using JetBrains.ProjectModel.ProjectsHost;

namespace JetBrains.ProjectModel.Features.SolutionBuilders
{
  public sealed class SolutionBuilderRequest
  {
    private readonly List<(OutputKind Kind, string Message, IProject Project)> myOutput = new List<(OutputKind, string, IProject)>();
    private readonly List<Action<SolutionBuilderRequest>> myCompleted = new List<Action<SolutionBuilderRequest>>();
    private bool myIsCompleted;
    private readonly IBuildSessionTarget myTarget;

    public SolutionBuilderRequest(Lifetime lifetime, IBuildSessionTarget target, IEnumerable<IProject> projects, SolutionBuilderRequestSilentMode silentMode)
    {
      Lifetime = lifetime;
      myTarget = target;
      SilentMode = silentMode;
      Projects = projects.Select(p => new SolutionBuilderRequestProject(p)).ToList();
    }

    private bool myAllProjects => Projects.Count == 0 || Projects.Count == SolutionProjectCount;

    /// <summary>How many projects the solution had when the request was made (0 if unknown).</summary>
    public int SolutionProjectCount { get; set; }

    public SolutionBuilderRequest()
    {
      Lifetime = Lifetime.Eternal;
      Projects = new List<SolutionBuilderRequestProject>();
    }

    public BuildMode BuildMode { get; set; }

    /// <summary>What the build is for (a plain build, before a run, ...).</summary>
    public BuildPurpose BuildPurpose { get; set; }

    /// <summary>The request's advanced settings (the MSBuild properties it adds), or null.</summary>
    public SolutionBuilderRequestAdvancedSettings AdvancedSettings { get; set; }

    /// <summary>The messages of the build's errors, in order.</summary>
    public IReadOnlyList<string> BuildErrors => Output.Where(output => output.Kind == OutputKind.Error).Select(output => output.Message).ToList();

    /// <summary>Runs the handler when the build ends (now if it has), unless the lifetime has ended by then.</summary>
    public void ContinueWith(Lifetime lifetime, Action<SolutionBuilderRequest> handler) =>
      OnCompleted(request => { if (lifetime.IsAlive) handler(request); });

    /// <summary>Whether the request builds each project of the solution.</summary>
    public bool BuildAllProjects => myAllProjects;

    /// <summary>Whether the request builds the solution as a whole (no projects given).</summary>
    public bool BuildWholeSolution => myAllProjects;
    public IProjectMark[] BuildOnlyProjectMarks { get; set; }
    public CompilationOrder CompilationOrder { get; set; }

    /// <summary>Each message of the build's output, and whether it tells of an error.</summary>
    public Action<string, bool> OutputEvent { get; set; }

    public Guid RequestId { get; } = Guid.NewGuid();
    public Lifetime Lifetime { get; }
    public IBuildSessionTarget Target => myTarget ?? BuildMode switch
    {
      BuildMode.REBUILD => SolutionBuilders.BuildSessionTarget.Rebuild,
      BuildMode.CLEAN => SolutionBuilders.BuildSessionTarget.Clean,
      _ => SolutionBuilders.BuildSessionTarget.Build
    };
    public IBuildSessionTarget BuildSessionTarget => Target;
    public SolutionBuilderRequestSilentMode SilentMode { get; }
    public IReadOnlyList<SolutionBuilderRequestProject> Projects { get; internal set; }
    public IProperty<BuildRunState> State { get; } = new Property<BuildRunState>("SolutionBuilderRequest.State", BuildRunState.NOT_STARTED);
    public IProperty<bool> HasErrors { get; } = new Property<bool>("SolutionBuilderRequest.HasErrors", false);
    public IProperty<bool> HasWarnings { get; } = new Property<bool>("SolutionBuilderRequest.HasWarnings", false);
    public IProperty<bool> HasCancelled { get; } = new Property<bool>("SolutionBuilderRequest.HasCancelled", false);
    /// <summary>Whether the build ended with no error and was not cancelled (set when it ends).</summary>
    public IProperty<bool> Succeeded { get; } = new Property<bool>("SolutionBuilderRequest.Succeeded", false);

    /// <summary>The build's errors and warnings, by where they are in the events storage.</summary>
    public IEnumerable<BuildEventReference> GetAllImportantEvents()
    {
      lock (myOutput)
        return myOutput.Select((output, index) => (output.Kind, Offset: myOffsets[index]))
          .Where(e => e.Kind is OutputKind.Error or OutputKind.Warning)
          .Select(e => new BuildEventReference(e.Offset, e.Kind == OutputKind.Error ? BuildEventKind.Error : BuildEventKind.Warning))
          .ToList();
    }

    /// <summary>Reads the build's events back from its events storage.</summary>
    public BuildSessionLoader SessionLoader => new BuildSessionLoader(EventsStoragePath);

    /// <summary>The messages of the build's output, in order.</summary>
    public IReadOnlyList<(OutputKind Kind, string Message, IProject Project)> Output { get { lock (myOutput) return myOutput.ToList(); } }

    /// <summary>The file of the build's events (its output messages, a line each), where a reference finds its event by offset.</summary>
    public string EventsStoragePath => myEventsStoragePath ??= System.IO.Path.Combine(System.IO.Path.GetTempPath(), $"build-events-{RequestId:N}.log");

    /// <summary>The offsets of the output's messages in the events storage, in order.</summary>
    public IReadOnlyList<long> EventOffsets { get { lock (myOutput) return myOffsets.ToList(); } }

    public void AddOutputBuildMessage(OutputKind kind, string message, IProject project)
    {
      lock (myOutput)
      {
        myOutput.Add((kind, message, project));
        var line = System.Text.Encoding.UTF8.GetBytes($"{kind}\t{message?.Replace('\n', ' ')}\n");
        using var storage = new System.IO.FileStream(EventsStoragePath, System.IO.FileMode.Append);
        myOffsets.Add(storage.Position);
        storage.Write(line);
      }
      OutputEvent?.Invoke(message, kind == OutputKind.Error);
    }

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

    internal void Complete()
    {
      List<Action<SolutionBuilderRequest>> handlers;
      lock (myCompleted)
      {
        myIsCompleted = true;
        Succeeded.Value = !HasErrors.Value && !HasCancelled.Value;
        handlers = new List<Action<SolutionBuilderRequest>>(myCompleted);
      }
      foreach (var handler in handlers) handler(this);
    }

    private readonly List<long> myOffsets = new List<long>();
    private string myEventsStoragePath;

    public override string ToString() => $"{Target} of {Projects.Count} project(s), {State.Value}";
  }
}
