// Stand-in for the vendor platform's IExplorationResult: how an exploration (of the solution, a project, a target framework, a test framework's explorer) ended, with its parts and why.
using System;
using System.Collections.Generic;
using JetBrains.ProjectModel;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.MelbeTra.UnitTestFramework.Exploration
{
  public interface IExplorationResult
  {
    ExplorationOutcome Outcome { get; }
    IReadOnlyList<IExplorationResult> Children { get; }
    IReadOnlyList<IExplorationDetails> Details { get; }
    void Accept(ExplorationResultVisitor visitor);
  }

  public interface IExplorationDetails
  {
    void Accept(ExplorationResultVisitor visitor);
  }

  /// <summary>The parts of a result, each accepting the visitor in turn.</summary>
  public abstract class ExplorationResultBase : IExplorationResult
  {
    protected ExplorationResultBase(ExplorationOutcome outcome, IReadOnlyList<IExplorationResult> children, IReadOnlyList<IExplorationDetails> details)
    {
      Outcome = outcome;
      Children = children ?? new IExplorationResult[0];
      Details = details ?? new IExplorationDetails[0];
    }

    public ExplorationOutcome Outcome { get; }
    public IReadOnlyList<IExplorationResult> Children { get; }
    public IReadOnlyList<IExplorationDetails> Details { get; }
    public abstract void Accept(ExplorationResultVisitor visitor);
  }

  /// <summary>The exploration of the solution.</summary>
  public sealed class SolutionExplorationResult : ExplorationResultBase
  {
    public SolutionExplorationResult(ExplorationOutcome outcome, IReadOnlyList<IExplorationResult> children) : base(outcome, children, null) { }
    public override void Accept(ExplorationResultVisitor visitor) => visitor.VisitResult(this);
  }

  public sealed class ProjectExplorationResult : ExplorationResultBase
  {
    public ProjectExplorationResult(IProject project, ExplorationOutcome outcome, IReadOnlyList<IExplorationResult> children) : base(outcome, children, null) => Project = project;
    public IProject Project { get; }
    public override void Accept(ExplorationResultVisitor visitor) => visitor.VisitProjectResult(this);
  }

  public sealed class TargetFrameworkExplorationResult : ExplorationResultBase
  {
    public TargetFrameworkExplorationResult(TargetFrameworkId targetFrameworkId, ExplorationOutcome outcome, IReadOnlyList<IExplorationResult> children) : base(outcome, children, null) => TargetFrameworkId = targetFrameworkId;
    public TargetFrameworkId TargetFrameworkId { get; }
    public override void Accept(ExplorationResultVisitor visitor) => visitor.VisitTargetFrameworkResult(this);
  }

  /// <summary>The exploration of a project's build by a test framework.</summary>
  public sealed class ProviderExplorationResult : ExplorationResultBase
  {
    public ProviderExplorationResult(IUnitTestProvider provider, IProject project, FileSystemPath output, ExplorationOutcome outcome,
      IReadOnlyList<IExplorationResult> children, IReadOnlyList<IExplorationDetails> details) : base(outcome, children, details)
    {
      Provider = provider;
      Project = project;
      Output = output;
    }

    public IUnitTestProvider Provider { get; }
    public IProject Project { get; }
    public FileSystemPath Output { get; }
    public override void Accept(ExplorationResultVisitor visitor) => visitor.VisitProviderResult(this);
  }

  public sealed class ExplorerExplorationResult : ExplorationResultBase
  {
    public ExplorerExplorationResult(ExplorationOutcome outcome, IReadOnlyList<IExplorationDetails> details) : base(outcome, null, details) { }
    public override void Accept(ExplorationResultVisitor visitor) => visitor.VisitExplorerResult(this);
  }

  public sealed class CachedExplorationResult : ExplorationResultBase
  {
    public CachedExplorationResult(ExplorationOutcome outcome, IReadOnlyList<IExplorationResult> children) : base(outcome, children, null) { }
    public override void Accept(ExplorationResultVisitor visitor) => visitor.VisitCachedResult(this);
  }

  public sealed class PromisedExplorationResult : ExplorationResultBase
  {
    public PromisedExplorationResult(ExplorationOutcome outcome, IReadOnlyList<IExplorationResult> children) : base(outcome, children, null) { }
    public override void Accept(ExplorationResultVisitor visitor) => visitor.VisitPromisedResult(this);
  }

  /// <summary>Why an exploration failed, in words.</summary>
  public sealed class ReasonDetails : IExplorationDetails
  {
    public ReasonDetails(string message, string details)
    {
      Message = message;
      Details = details;
    }

    public string Message { get; }
    public string Details { get; }
    public void Accept(ExplorationResultVisitor visitor) => visitor.VisitReasonDetails(this);
    public override string ToString() => Message;
  }

  /// <summary>The exception that ended an exploration.</summary>
  public sealed class ExceptionDetails : IExplorationDetails
  {
    public ExceptionDetails(Exception exception) => Exception = exception;
    public Exception Exception { get; }
    public void Accept(ExplorationResultVisitor visitor) => visitor.VisitExceptionDetails(this);
    public override string ToString() => Exception.Message;
  }
}
