// Stand-in for the vendor platform's SolutionLoadTask: work that runs at a stage of loading a solution.
using System;

namespace JetBrains.ProjectModel.Tasks
{
  public sealed class SolutionLoadTask
  {
    public SolutionLoadTask(string taskName, SolutionLoadTaskKinds kinds, Action action)
    {
      TaskName = taskName;
      Kinds = kinds;
      Action = action;
    }

    public SolutionLoadTask(Type owner, string taskName, SolutionLoadTaskKinds kinds, Action action) : this(taskName, kinds, action) { Owner = owner; }

    public SolutionLoadTask(Type owner, SolutionLoadTaskKinds kinds, Action action) : this(owner, owner.Name, kinds, action) { }

    /// <summary>A task known by its identifier (the flag, whether it may run off the main thread, is not followed: tasks run in turn).</summary>
    public SolutionLoadTask(Type owner, SolutionLoadTaskKinds kinds, SolutionLoadTaskIdentifier identifier, bool isAsync, Action action, string taskName)
      : this(owner, taskName, kinds, action) { Identifier = identifier; }

    public SolutionLoadTaskIdentifier Identifier { get; }

    /// <summary>The type of the component that queued the task.</summary>
    public Type Owner { get; }
    public string TaskName { get; }
    public SolutionLoadTaskKinds Kinds { get; }
    public SolutionLoadTaskKinds Kind => Kinds;
    public Action Action { get; }
    public override string ToString() => $"{TaskName} ({Kinds})";
  }
}
