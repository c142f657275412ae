/*
 * Holds a finished schema comparison result and exposes its difference tree while the session is
 * idle after a compare. Enter builds the tree bound to this state's lifetime and publishes the
 * allowed actions. Inclusion toggles on the tree are mirrored into the shared comparison
 * parameters for each difference's source and target objects. Changes to source, target, direction
 * or options drop back to a fresh initial state and apply the change there before it is entered.
 * Compare, script generation and target update pass the stored result to the controller's matching
 * transition.
 */
using System.Threading.Tasks;
using JetBrains.Core;
using JetBrains.Lifetimes;
using JetBrains.Rider.Sqlproj.Worker.Frontend.Generated;
using Microsoft.SqlServer.Dac.Compare;
using Rider.Sqlproj.Worker.Operations.SchemaCompare;
using Rider.Sqlproj.Worker.SchemaCompare.Participants;
using Rider.Sqlproj.Worker.SchemaCompare.Tree;

namespace Rider.Sqlproj.Worker.SchemaCompare.Session.States;

internal class ComparisonCompletedSessionState(StatesController controller, SchemaCompareResult comparisonResult) : SchemaCompareSessionState<Unit>(controller)
{
  /// <summary>
  /// Built in Enter, so ToggleInclusion, ExpandNode and GetDiffScripts require Enter to have run
  /// first.
  /// </summary>
  private SchemaCompareTree _tree;

  public override Task<Unit> Enter(Lifetime stateActiveLifetime)
  {
    // These actions are allowed whatever the result is. Inclusion, script generation and target
    // update are added only when the result is valid.
    var status = RdSchemaCompareActionStatusesFlags.CanChangeSource
               | RdSchemaCompareActionStatusesFlags.CanChangeTarget
               | RdSchemaCompareActionStatusesFlags.CanSwitch
               | RdSchemaCompareActionStatusesFlags.CanExecuteCompare
               | RdSchemaCompareActionStatusesFlags.CanChangeOptions;
    if (comparisonResult.IsValid)
    {
      status |= RdSchemaCompareActionStatusesFlags.CanChangeInclusion;
      // Script generation is offered only for a database target, and the controller checks this
      // flag before generating. Update is offered for any target except a dacpac, such as a
      // project or database target.
      if (Parameters.Target.Value is DatabaseSchemaCompareParticipant)
        status |= RdSchemaCompareActionStatusesFlags.CanExecuteGenerateScript;
      if (Parameters.Target.Value is not DacpacSchemaCompareParticipant)
        status |= RdSchemaCompareActionStatusesFlags.CanExecuteUpdateTarget;
    }

    // The tree lives on stateActiveLifetime, which the controller ends when the next state is
    // entered.
    _tree = new SchemaCompareTree(stateActiveLifetime, comparisonResult, Controller.TreeListener);

    Controller.SetStatus(status);
    return Task.FromResult(Unit.Instance);
  }

  public override Task SetSource(SchemaCompareParticipant participant)
  {
    // The change is applied to the new initial state before it is entered, so the status it
    // publishes comes from the updated parameters. This result and its tree are left behind.
    return Controller.GoToInitialState(initial => initial.SetSource(participant));
  }

  public override Task SetTarget(SchemaCompareParticipant participant)
  {
    return Controller.GoToInitialState(initial => initial.SetTarget(participant));
  }

  public override Task Switch()
  {
    return Controller.GoToInitialState(initial => initial.Switch());
  }

  public override Task<SchemaComparisonResult> Compare(Lifetime lifetime, Operations.Running.OperationEnvironment environment = null)
  {
    return Controller.GoToComparingState(lifetime, environment);
  }

  public override Task<string> GenerateDeployScript(Lifetime lifetime, Operations.Running.OperationEnvironment environment = null)
  {
    return Controller.GoToGeneratingDeploymentScriptState(comparisonResult, lifetime, environment);
  }

  public override Task UpdateTarget(Lifetime lifetime, Operations.Running.OperationEnvironment environment = null)
  {
    return Controller.GoToUpdatingTargetState(comparisonResult, lifetime, environment);
  }

  public override Task SetPublishOptionValue(Options.DeployOption<bool> option, bool value)
  {
    return Controller.GoToInitialState(initial => initial.SetPublishOptionValue(option, value));
  }

  public override Task ExcludeOrIncludeObject(Options.DeployObjectType objectType, bool exclude)
  {
    return Controller.GoToInitialState(initial => initial.ExcludeOrIncludeObject(objectType, exclude));
  }

  public override InclusionOperationResult ToggleInclusion(int nodeId)
  {
    // One toggle can affect several differences, for example a parent node and its children. Each
    // affected difference is pushed into Parameters as included or excluded according to its new
    // Included value.
    var result = _tree.ToggleInclusion(nodeId);
    foreach (var differenceNode in result.AffectedDifferences)
    {
      if (differenceNode.Included)
      {
        IncludeDifference(differenceNode);
      }
      else
      {
        ExcludeDifference(differenceNode);
      }
    }

    return result;
  }

  public override void ExpandNode(int nodeId)
  {
    _tree.Expand(nodeId);
  }

  public override (string Source, string Target) GetDiffScripts(int nodeId)
  {
    var (source, target) = _tree.GetDiffScripts(nodeId);
    return (Source: source, Target: target);
  }

  private void IncludeDifference(SchemaDifference difference)
  {
    // A difference may have only one side. An object that exists only in the source has no
    // TargetObject, so each side is checked separately.
    if (difference.SourceObject is { } source)
    {
      Parameters.IncludeSourceObject(source);
    }

    if (difference.TargetObject is { } target)
    {
      Parameters.IncludeTargetObject(target);
    }
  }

  private void ExcludeDifference(SchemaDifference difference)
  {
    if (difference.SourceObject is { } source)
    {
      Parameters.ExcludeSourceObject(source);
    }

    if (difference.TargetObject is { } target)
    {
      Parameters.ExcludeTargetObject(target);
    }
  }
}
