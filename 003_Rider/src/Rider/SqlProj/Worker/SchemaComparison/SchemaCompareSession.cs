/*
 * Connects an Rd schema-compare session to the worker's comparison service, its data model and the
 * node tree. The constructor stores its collaborators, initializes the options manager and the
 * tree, and then binds the Rd calls and sub-sessions to handlers. Quick calls (participants,
 * visibility, grouping, inclusion, scripts and the model dump) run one service operation, copy the
 * model's new state into Rd properties and resync the tree. The long operations (compare,
 * deploy-script generation and target update) run on a background task tied to their own lifetime.
 * They forward progress to the frontend and end with a result, and ending that lifetime or a
 * cancel signal cancels the data model.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using Microsoft.Data.Tools.Schema.Utilities.Sql.SchemaCompare.DataModel;
using Rider.SqlProj.Worker.Extensions;
using Rider.SqlProj.Worker.Rd;
using Rider.SqlProj.Worker.SchemaComparison.Options;
using Rider.SqlProj.Worker.SchemaComparison.Problems;
using Rider.SqlProj.Worker.SchemaComparison.ScriptsGeneration;
using Rider.SqlProj.Worker.SchemaComparison.Service;
using Rider.SqlProj.Worker.SchemaComparison.Translators;
using Rider.SqlProj.Worker.SchemaComparison.Tree;

namespace Rider.SqlProj.Worker.SchemaComparison
{
  internal class SchemaCompareSession
  {
    /// <summary>
    /// Session-wide lifetime, passed to the quick service calls, whereas each long operation gets
    /// the lifetime of its own Rd sub-session.
    /// </summary>
    private readonly SchemaCompareSessionLifetime myLifetime;
    private readonly SchemaCompareDataModel mySchemaCompareDataModel;
    private readonly SchemaCompareService mySchemaCompareService;
    private readonly RdSchemaCompareSession myRdSession;
    private readonly ParticipantsConverter myParticipantsConverter;
    private readonly DeployScriptTransformer myDeployScriptTransformer;
    private readonly DiffEntryScriptGenerator myDiffEntryScriptGenerator;
    private readonly RiderSchemaCompareDataModelSerializer mySchemaCompareDataModelSerializer;
    private readonly ILog myLog;
    private readonly SchemaCompareTree mySchemaCompareTree;
    private readonly RdModel<SqlProjWorkerToFrontendModel> myFrontendModel;


    public SchemaCompareSession(SchemaCompareSessionLifetime lifetime,
      SchemaCompareDataModel schemaCompareDataModel,
      SchemaCompareService schemaCompareService,
      OptionsManager optionsManager,
      RdSchemaCompareSession rdSession,
      ParticipantsConverter participantsConverter,
      DeployScriptTransformer deployScriptTransformer,
      DiffEntryScriptGenerator diffEntryScriptGenerator,
      RiderSchemaCompareDataModelSerializer schemaCompareDataModelSerializer,
      ISchemaCompareSessionErrorReporter errorReporter,
      ILog log,
      RdModels rdModels,
      SchemaCompareTree schemaCompareTree)
    {
      myLifetime = lifetime;
      mySchemaCompareDataModel = schemaCompareDataModel;
      mySchemaCompareService = schemaCompareService;
      myRdSession = rdSession;
      myParticipantsConverter = participantsConverter;
      myDeployScriptTransformer = deployScriptTransformer;
      myDiffEntryScriptGenerator = diffEntryScriptGenerator;
      mySchemaCompareDataModelSerializer = schemaCompareDataModelSerializer;
      myLog = log;
      mySchemaCompareTree = schemaCompareTree;
      myFrontendModel = rdModels.Frontend;
      // Both initializations come before SubscribeToSession, so no handler bound there can run
      // against an uninitialized tree.
      optionsManager.Initialize();
      schemaCompareTree.Initialize();
      SubscribeToSession(rdSession, lifetime);
    }

    private void SubscribeToSession(RdSchemaCompareSession rdSession, Lifetime lifetime)
    {
      // Compare runs each time CompareSession holds a non-null value, with a lifetime that ends
      // when the value is replaced or the session ends; GenerateDeployScript and UpdateTarget
      // below are bound the same way.
      rdSession.CompareSession.ViewNotNull(lifetime, Compare);

      rdSession.Participants.Value.SetSource.Set(SetSource);
      rdSession.Participants.Value.SetTarget.Set(SetTarget);
      // The request argument is ignored, because the switch needs no input.
      rdSession.Participants.Value.Switch.Set(_ => Switch());

      rdSession.Visibility.Value.ChangeVisibilityOfEqualObjects.Set(_ => ChangeVisibilityOfEqualObjects());
      rdSession.Visibility.Value.ChangeVisibilityOfUnsupportedObjects.Set(_ => ChangeVisibilityOfUnsupportedObjects());

      rdSession.Grouping.Value.Set.Set(SetGrouping);

      rdSession.Inclusion.Value.ToggleInclusionState.Set(ToggleInclusionState);
      rdSession.Inclusion.Value.IncludeNodes.Set(nodeIds => ToggleNodesInclusionState(nodeIds, true));
      rdSession.Inclusion.Value.ExcludeNodes.Set(nodeIds => ToggleNodesInclusionState(nodeIds, false));

      rdSession.DeployScriptGenerationSession.ViewNotNull(lifetime, GenerateDeployScript);
      rdSession.UpdateTargetSession.ViewNotNull(lifetime, UpdateTarget);

      rdSession.GetScripts.Set(GetDiffScripts);
      rdSession.LoadModel.Set(_ => SerializeModel());
    }

    private void Compare(Lifetime compareLifetime, RdCompareSession compareSession)
    {
      // Termination of the operation lifetime and an explicit cancel signal both cancel the shared
      // data model, so clearing the sub-session stops the work just as a cancel does.
      compareLifetime.OnTermination(() => mySchemaCompareDataModel.Cancel());
      compareSession.Cancel.Advise(compareLifetime, _ => mySchemaCompareDataModel.Cancel());

      // The lifetime is also given as the task's cancellation token, so the work is not started if
      // the lifetime has already ended before the task is scheduled.
      Task.Run(() =>
      {
        var operationResult = mySchemaCompareService.Compare(compareLifetime, progressInfo =>
        {
          // Progress arrives on the background thread; each event is translated and handed to the
          // frontend model bound to the compare lifetime.
          myFrontendModel.InvokeOrQueueIfAlive(compareLifetime,
            () => compareSession.Events(ProgressEventsTranslator.ToRdProgressEvent(progressInfo))
          );
        });

        var result = ResultsTranslator.ToRdResult(operationResult, mySchemaCompareDataModel);

        myFrontendModel.InvokeOrQueueIfAlive(compareLifetime, () =>
        {
          // The tree is rebuilt before the result is sent, so requests that the frontend makes on
          // receiving the result resolve against the new comparison.
          mySchemaCompareTree.Rebuild();
          compareSession.Result(result);
        });
      }, compareLifetime);
    }

    private RdSetParticipantResult SetSource(RdSetSchemaCompareParticipantRequest request)
    {
      var participant = myParticipantsConverter.ToSchemaCompareParticipant(request);
      var setResult = mySchemaCompareService.SetSource(myLifetime, participant);

      // The Rd Source property is set from the converted request participant whatever the service
      // returned; SetTarget below follows the same pattern.
      myRdSession.Participants.Value.Source.SetValue(participant.ToRd());
      return setResult.ToRdSetParticipantResult();
    }

    private RdSetParticipantResult SetTarget(RdSetSchemaCompareParticipantRequest request)
    {
      var participant = myParticipantsConverter.ToSchemaCompareParticipant(request);
      var setResult = mySchemaCompareService.SetTarget(myLifetime, participant);

      myRdSession.Participants.Value.Target.SetValue(participant.ToRd());
      return setResult.ToRdSetParticipantResult();
    }

    private RdSwitchResult Switch()
    {
      var switchResult = mySchemaCompareService.Switch(myLifetime);

      // Both values are read before either is written, because setting Source first would
      // overwrite the old source that Target needs.
      var source = myRdSession.Participants.Value.Source.Value;
      var target = myRdSession.Participants.Value.Target.Value;

      myRdSession.Participants.Value.Source.Set(target);
      myRdSession.Participants.Value.Target.Set(source);

      return switchResult.ToRdSwitchResult();
    }

    private RdSchemaCompareNodeDefinitionScripts GetDiffScripts(int nodeId)
    {
      // Node ids are resolved through the tree, so ids are only meaningful after the tree has been
      // built by Compare.
      var schemaDiffEntry = mySchemaCompareTree.GetEntryById(nodeId);
      var scripts = myDiffEntryScriptGenerator.GetScripts(schemaDiffEntry);
      return scripts.ToRd();
    }

    private RdToggleVisibilityResult ChangeVisibilityOfEqualObjects()
    {
      var operationResult = mySchemaCompareService.ToggleVisibilityOfEqualsObjects(myLifetime);

      // The flag is read back from the data model rather than flipped locally, so the Rd property
      // matches the model's actual state; the tree is then resynced to match.
      myRdSession.Visibility.Value.VisibilityOfEqualObjects.SetValue(mySchemaCompareDataModel.AreEqualObjectsVisible());
      mySchemaCompareTree.SyncVisibility();

      return operationResult.ToRdVisibilityResult();
    }

    private RdToggleVisibilityResult ChangeVisibilityOfUnsupportedObjects()
    {
      var operationResult = mySchemaCompareService.ToggleVisibilityOfNotSupportedObjects(myLifetime);

      myRdSession.Visibility.Value.VisibilityOfUnsupportedObjects.SetValue(mySchemaCompareDataModel
        .AreUnsupportedObjectsVisible());
      mySchemaCompareTree.SyncVisibility();

      return operationResult.ToRdVisibilityResult();
    }

    private void GenerateDeployScript(Lifetime scriptGenerationLifetime,
      RdSchemaCompareDeployScriptGenerationSession scriptGenerationSession)
    {
      scriptGenerationLifetime.OnTermination(() => mySchemaCompareDataModel.Cancel());
      scriptGenerationSession.Cancel.Advise(scriptGenerationLifetime, _ => mySchemaCompareDataModel.Cancel());

      Task.Run(() =>
      {
        var operationResult = mySchemaCompareService.GenerateDeployScript(scriptGenerationLifetime, progressInfo =>
        {
          myFrontendModel.InvokeOrQueueIfAlive(scriptGenerationLifetime,
            () => scriptGenerationSession.Events(ProgressEventsTranslator.ToRdProgressEvent(progressInfo))
          );
        });

        // The transformer only runs on success; on failure a null transformation is passed to the
        // translator along with the failed result.
        var transformationResult = operationResult.IsSuccess
          ? myDeployScriptTransformer.Transform(operationResult.EventArgs.DatabaseScript)
          : (ScriptTransformationResult?) null;

        var result = ResultsTranslator.ToRdResult(operationResult, mySchemaCompareDataModel, transformationResult);

        myFrontendModel.InvokeOrQueueIfAlive(scriptGenerationLifetime,
          () => scriptGenerationSession.Result(result)
        );
      }, scriptGenerationLifetime);
    }

    private void UpdateTarget(Lifetime updateTargetLifetime, RdUpdateTargetSession updateTargetSession)
    {
      updateTargetLifetime.OnTermination(() => mySchemaCompareDataModel.Cancel());
      updateTargetSession.Cancel.Advise(updateTargetLifetime, _ => mySchemaCompareDataModel.Cancel());

      Task.Run(() =>
      {
        var operationResult = mySchemaCompareService.UpdateTarget(updateTargetLifetime, progressInfo =>
        {
          myFrontendModel.InvokeOrQueueIfAlive(updateTargetLifetime,
            () => updateTargetSession.Events(ProgressEventsTranslator.ToRdProgressEvent(progressInfo))
          );
        });

        var result = ResultsTranslator.ToRdResult(operationResult, mySchemaCompareDataModel);

        myFrontendModel.InvokeOrQueueIfAlive(updateTargetLifetime,
          () => updateTargetSession.Result(result)
        );
      }, updateTargetLifetime);
    }


    private RdGroupByResult SetGrouping(RdSchemaCompareGroupBySetting setting)
    {
      var operationResult = mySchemaCompareService.SetGroupBy(myLifetime, setting);

      // Like the visibility toggles, the current grouping is published from the model after the
      // service call, then the tree is regrouped.
      myRdSession.Grouping.Value.Current.SetValue(mySchemaCompareDataModel.GroupBy.ToRd());
      mySchemaCompareTree.SyncGrouping();

      return operationResult.ToRdGroupingResult();
    }

    private RdToggleInclusionStateResult ToggleInclusionState(int nodeId)
    {
      var node = mySchemaCompareTree.GetEntryById(nodeId);
      // An unknown id returns a NONE status without calling the service or resyncing the tree.
      if (node == null) return new RdToggleInclusionStateResult(RdSchemaCompareOperationStatus.NONE);

      var operationResult = mySchemaCompareService.TryToggleIncluded(myLifetime, node);
      mySchemaCompareTree.SyncInclusionState();

      return operationResult.ToRdInclusionResult();
    }

    /// <summary>
    /// Applies include or exclude to each id, skipping unknown ones, and resyncs the tree once at
    /// the end. Only the last service result is returned: for ids [3, 99, 5] with 99 unknown, the
    /// service runs for 3 and 5 and the result for 5 is returned. An empty list or all-unknown ids
    /// give NONE.
    /// </summary>
    private RdToggleInclusionStateResult ToggleNodesInclusionState(System.Collections.Generic.IEnumerable<int> nodeIds, bool include)
    {
      SchemaCompareOperationResult<InclusionChangeEventArgs>? lastResult = null;

      foreach (var node in nodeIds.Select(mySchemaCompareTree.GetEntryById))
      {
        if (node == null) continue;
        lastResult = mySchemaCompareService.TrySetIncluded(myLifetime, node, include);
      }

      mySchemaCompareTree.SyncInclusionState();

      return lastResult?.ToRdInclusionResult() ?? new RdToggleInclusionStateResult(RdSchemaCompareOperationStatus.NONE);
    }

    private RdModelDumpResult SerializeModel()
    {
      try
      {
        using (var targetStream = new MemoryStream())
        {
          // The model is serialized to memory first, so a failure part-way leaves no partial
          // output and lands in the catch below.
          mySchemaCompareDataModelSerializer.SerializeToStream(mySchemaCompareDataModel, targetStream);

          // Rewinding is required because serialization leaves the position at the end; without it
          // ReadToEnd would return an empty string.
          targetStream.Position = 0;
          using (var textStream = new StreamReader(targetStream))
          {
            return new RdModelDumpSuccess(textStream.ReadToEnd());
          }
        }
      }
      catch (Exception e)
      {
        // Any serializer or read error is logged and reported to the frontend as a failure rather
        // than thrown into the Rd call.
        myLog.Error(e, "Error during save of .scmp file");
        return new RdModelDumpFailure();
      }
    }
  }
}
