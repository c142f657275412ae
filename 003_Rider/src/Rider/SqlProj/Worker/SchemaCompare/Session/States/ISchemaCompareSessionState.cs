/*
 * Contract for one state of a schema-compare session: choosing or swapping source and target,
 * comparing, generating a deploy script, updating the target, and editing which objects and
 * differences are included. The generic form adds Enter, which activates the state for a lifetime
 * and yields a T.
 */
using JetBrains.Lifetimes;
using Rider.Sqlproj.Worker.Operations.Running;
using Rider.Sqlproj.Worker.Options;
using Rider.Sqlproj.Worker.SchemaCompare.Participants;
using Rider.Sqlproj.Worker.SchemaCompare.Tree;

namespace Rider.Sqlproj.Worker.SchemaCompare.Session.States;

public interface ISchemaCompareSessionState
{
  Task SetSource(SchemaCompareParticipant participant);
  Task SetTarget(SchemaCompareParticipant participant);
  Task Switch();

  Task<SchemaComparisonResult> Compare(Lifetime lifetime, OperationEnvironment? environment = null);
  Task<string> GenerateDeployScript(Lifetime lifetime, OperationEnvironment? environment = null);
  Task UpdateTarget(Lifetime lifetime, OperationEnvironment? environment = null);

  Task SetPublishOptionValue(DeployOption<bool> option, bool value);
  Task ExcludeOrIncludeObject(DeployObjectType objectType, bool exclude);
  (string Source, string Target) GetDiffScripts(int nodeId);
  /// <summary>
  /// Tree nodes are addressed by int id, shared with GetDiffScripts and ExpandNode.
  /// </summary>
  InclusionOperationResult ToggleInclusion(int nodeId);
  void ExpandNode(int nodeId);
}

public interface ISchemaCompareSessionState<T> : ISchemaCompareSessionState
{
  Task<T> Enter(Lifetime stateActiveLifetime);
}
