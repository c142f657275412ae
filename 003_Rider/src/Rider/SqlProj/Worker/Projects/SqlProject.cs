/*
 * Keeps a schema model in the worker in step with the project data the IDE sends over Rd. The
 * constructor runs Initialize under the first lifetime from a SequentialLifetimes. Initialize
 * checks the properties, builds a task host from the DSP property and subscribes to properties,
 * SQLCMD variables, references and files. It also starts a loop that resolves the model once a
 * second. A property that needs a rebuild runs Initialize again under the next lifetime, which
 * ends the previous one and its subscriptions. Public reads and updates run as callbacks queued on
 * the backend model, and these callbacks share the state fields declared further down.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JetBrains;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using Microsoft.Data.Tools.Schema;
using Microsoft.Data.Tools.Schema.Extensibility;
using Rider.SqlProj.Worker.Extensions;
using Rider.SqlProj.Worker.Models;
using Rider.SqlProj.Worker.Problems;
using Rider.SqlProj.Worker.Projects.Documents;
using Rider.SqlProj.Worker.Projects.Problems;
using Rider.SqlProj.Worker.Projects.References;
using Rider.SqlProj.Worker.Projects.References.Factories;
using Rider.SqlProj.Worker.Projects.Validation;
using Rider.SqlProj.Worker.Rd;
using Rider.SqlProj.Worker.Resources;
using Rider.SqlProj.Worker.Unsafe;

namespace Rider.SqlProj.Worker.Projects
{
  internal class SqlProject : ISqlProject, IProject
  {
    /// <summary>
    /// Takes only the per-project arguments; the constructor's other parameters are not part of
    /// this signature.
    /// </summary>
    public delegate SqlProject Factory(Guid projectGuid, Lifetime projectLifetime, RdSqlProject rdDatabaseProject);

    private readonly Lifetime myProjectLifetime;
    private readonly ProblemsReporterToFrontend myProblemsReporterToFrontend;
    private readonly SqlProjProblemsReporterToBackend myProblemsReporterToBackend;
    private readonly RdSqlProject myRdDatabaseProject;
    private readonly IProjectValidator myProjectValidator;
    private readonly SqlProjectReferencesFactory myReferencesFactory;

    /// <summary>
    /// Each Initialize gets Next(), which ends the lifetime handed out before it, so the old
    /// model's subscriptions, error-provider registrations and resolve loop stop together.
    /// </summary>
    private readonly SequentialLifetimes myProjectModelLifetimes;

    private readonly RdModel<SqlProjWorkerToBackendModel> myBackendModel;
    /// <summary>
    /// Entries are added with AddLifetimed, so each one leaves the list when its reference lifetime
    /// ends.
    /// </summary>
    private readonly List<ISqlProjectReference> myReferences = new();

    private readonly Signal<RdSqlProjectProperty> myPropertyChangedSignal = new();
    private readonly Signal<RdSqlCmdVariable> mySqlCmdVariableChangedSignal = new();

    public ISource<RdSqlProjectProperty> PropertyChanged => myPropertyChangedSignal;
    public ISource<RdSqlCmdVariable> SqlCmdVariableChanged => mySqlCmdVariableChangedSignal;

    public string Path => myRdDatabaseProject.ProjectFilePath;
    public Guid Guid { get; }

    public SqlProject(Guid projectGuid, Lifetime projectLifetime, ProblemsReporterToFrontend problemsReporterToFrontend,
      SqlProjProblemsReporterToBackend.Factory problemsReporterToBackendFactory, RdSqlProject rdDatabaseProject,
      RdModels rdModels,
      IProjectValidator projectValidator, SqlProjectReferencesFactory referencesFactory)
    {
      Guid = projectGuid;
      myProjectLifetime = projectLifetime;
      myProblemsReporterToFrontend = problemsReporterToFrontend;
      myProblemsReporterToBackend = problemsReporterToBackendFactory(rdDatabaseProject);
      myRdDatabaseProject = rdDatabaseProject;
      myProjectValidator = projectValidator;
      myReferencesFactory = referencesFactory;
      myBackendModel = rdModels.Backend;

      myProjectModelLifetimes = new SequentialLifetimes(projectLifetime);

      // Initialize runs inside the constructor, so the project is subscribed and, if valid, has a
      // model as soon as construction returns.
      Initialize(myProjectModelLifetimes.Next());
    }

    private void Initialize(Lifetime lifetime)
    {
      // The flag stays set for the whole method. Advise replays the existing properties, so DSP
      // and the other rebuild properties are written to the host here instead of starting a nested
      // Initialize.
      using var cookie = new InitializationCookie(this);
      // Cleared first, so while the project is invalid GetSnapshot, GetProperty and the other
      // readers see no state and return null or false.
      mySqlProjectState = null;

      var errorManager = new ErrorManager();
      var errorProvider = new SqlProjectErrorProvider(lifetime, errorManager, this);
      // Both registrations are tied to this model's lifetime and are dropped when the next
      // Initialize ends it.
      myProblemsReporterToFrontend.Register(lifetime, errorProvider);
      myProblemsReporterToBackend.Register(lifetime, errorProvider);

      // On failure no task host is built and the state stays null. Only a later change to a
      // rebuild property can bring the project back.
      if (!myProjectValidator.IsValid(myRdDatabaseProject, errorManager))
      {
        WaitForPropertyChange(lifetime);
        return;
      }

      // DSP picks the schema provider, through the same extension-manager lookup the validator
      // performs.
      var taskHost = CreateTaskHost(GetPropertyValueFromRd("DSP"), errorManager);

      mySqlProjectState = new SqlProjectState(Path, taskHost);

      // The replayed property values land between BeginInitialize and EndInitialize, before the
      // model is created, so the model is built with them.
      taskHost.BeginInitialize();
      SubscribeToProperties(lifetime);
      taskHost.EndInitialize();

      taskHost.CreateDataSchemaModel();

      // Runs after the state exists, because the variable, reference and file handlers write into
      // mySqlProjectState.
      SubscribeToChanges(lifetime);

      myReferencesFactory.CreateSelfReference(lifetime, this, myRdDatabaseProject, mySqlProjectState);

      ResolveModelPeriodically(lifetime);
    }

    private static UnsafeSqlTaskHost CreateTaskHost(string dsp, ErrorManager errorManager)
    {
      var databaseSchemaProvider = GetProvider(dsp);
      var taskHost = UnsafeSqlTaskHost.Create(databaseSchemaProvider, errorManager, true, null);

      taskHost.AllowAsyncModelBuilding = false;
      return taskHost;
    }

    private static DatabaseSchemaProvider GetProvider(string dsp)
    {
      var extensionManager = ExtensionManager.GetExtensionManager(dsp);
      return extensionManager.DatabaseSchemaProvider;
    }

    /// <summary>
    /// The lifetime is passed as the cancellation token. When it ends, the delay is cancelled and
    /// the loop stops. Each pass waits for ResolveModel to finish on the backend model's queue
    /// before the next delay starts.
    /// </summary>
    private void ResolveModelPeriodically(Lifetime lifetime)
    {
      Task.Run(async () =>
      {
        while (lifetime.IsAlive)
        {
          await Task.Delay(1000, lifetime);

          myBackendModel.QueueAndWaitIfAlive(myProjectLifetime, ResolveModel);
        }
      }, lifetime);
    }

    /// <summary>
    /// Resolves the model fully before copying it, so the snapshot holds a resolved clone; returns
    /// null when the project has no state.
    /// </summary>
    public SqlProjectSnapshot GetSnapshot() =>
      myBackendModel.QueueAndWaitIfAlive(myProjectLifetime, () =>
      {
        if (mySqlProjectState == null) return null;
        ResolveModel();
        return new SqlProjectSnapshot(mySqlProjectState);
      });

    public bool IsSnapshotStale(SqlProjectSnapshot sqlProjectSnapshot) =>
      myBackendModel.QueueAndWaitIfAlive(myProjectLifetime, () => sqlProjectSnapshot.IsStale(mySqlProjectState));

    /// <summary>
    /// An update that has not yet run counts as valid. After that, only a success result counts as
    /// valid, until the next update's result replaces it.
    /// </summary>
    public bool IsValid()
    {
      return myBackendModel.QueueAndWaitIfAlive(myProjectLifetime, () =>
      {
        var result = myLastUpdateResult;
        return result is null or RdSqlProjectUpdateSuccess;
      });
    }

    /// <summary>
    /// Hands the changes to the IDE, which applies them to the project's files, and completes with
    /// its answer. One update runs at a time.
    /// </summary>
    public Task<RdSqlProjectUpdateResult> ApplyChanges(RdSqlProjectChanges changes) =>
      myBackendModel.QueueAndWaitIfAlive(myProjectLifetime, () =>
      {
        // A second call while one update is pending fails at once instead of queuing. The fallback
        // after the queued call covers the case where the call yields no task, giving a
        // closed-project failure.
        if (myUpdateInProgress)
          return Task.FromResult<RdSqlProjectUpdateResult>(new RdSqlProjectUpdateFailure(Strings.SqlProj_ProjectUpdateInProgress));

        myUpdateInProgress = true;
        var completion = new TaskCompletionSource<RdSqlProjectUpdateResult>();
        var session = new RdSqlProjectUpdateSession(changes);
        // Runs once, when the IDE posts the session's result: it records the result for IsValid,
        // frees the next update and completes the task.
        session.Result.AdviseOnce(myProjectLifetime, result =>
        {
          myLastUpdateResult = result;
          myUpdateInProgress = false;
          completion.TrySetResult(result);
        });
        // TrySetResult lets whichever happens first, the result or the project closing, decide the
        // outcome; the later call does nothing.
        myProjectLifetime.OnTermination(() => completion.TrySetResult(new RdSqlProjectUpdateFailure(Strings.SqlProj_ProjectIsClosed)));
        // Publishing the session is what hands the changes to the IDE.
        myRdDatabaseProject.UpdateSession.Value = session;
        return completion.Task;
      }) ?? Task.FromResult<RdSqlProjectUpdateResult>(new RdSqlProjectUpdateFailure(Strings.SqlProj_ProjectIsClosed));

    public string? GetProperty(string name) => mySqlProjectState?.SqlTaskHost.GetPropertyWithDefault(name);

    /// <summary>
    /// bool.TryParse ignores case, so "True" gives true. An empty value or one such as "yes" gives
    /// null, as does a project with no state.
    /// </summary>
    public bool? GetPropertyAsBoolean(string name)
    {
      var value = GetProperty(name);
      if (string.IsNullOrEmpty(value)) return null;

      if (bool.TryParse(value, out var result))
        return result;

      return null;
    }

    public string? GetSqlCmdVariable(string name) =>
      mySqlProjectState?.SqlCmdVariables.GetValueSafe(name);

    /// <summary>
    /// Repeats PartialResolve while it reports tries left. For example, 2 then 0 means two calls. A
    /// null count is read as 0 and ends the loop.
    /// </summary>
    private void ResolveModel()
    {
      int triesLeft;
      do
      {
        mySqlProjectState.SqlTaskHost.PartialResolve(out var triesLeftNullable);
        triesLeft = triesLeftNullable ?? 0;
      } while (triesLeft > 0);
    }

    /// <summary>
    /// The ?. turns a missing entry into null.
    /// </summary>
    private string GetPropertyValueFromRd(string name)
    {
      var result = myRdDatabaseProject.Properties.GetValueSafe(name);

      return result?.Value;
    }

    public bool IsErrorSuppressed(DataSchemaError error) =>
      mySqlProjectState?.SqlTaskHost.IsSuppressed(error) ?? false;

    /// <summary>
    /// Returns the live list, so it changes as references are added and removed.
    /// </summary>
    public IReadOnlyCollection<ISqlProjectReference> GetReferences() => myReferences;

    private SqlProjectState? mySqlProjectState;
    /// <summary>
    /// Read by the property handler to tell the initial replay apart from later edits.
    /// </summary>
    private bool myIsInInitialization;
    private bool myUpdateInProgress;
    private RdSqlProjectUpdateResult? myLastUpdateResult;

    /// <summary>
    /// Only Add and Update are handled. A removed property leaves its last value in the task host
    /// and fires no signal.
    /// </summary>
    private void SubscribeToProperties(Lifetime lifetime)
    {
      myRdDatabaseProject.Properties.Advise(lifetime, mapEvent =>
      {
        switch (mapEvent.Kind)
        {
          case AddUpdateRemove.Add:
          case AddUpdateRemove.Update:
          {
            var property = mapEvent.NewValue;
            // Entries without a value are ignored and never reach the task host.
            if (property == null || property.Value == null) break;

            if (!myIsInInitialization && DoesPropertyChangeRequireModelReload(property))
            {
              // Rebuilds the whole model. The new lifetime ends this subscription, so the property
              // is applied through the fresh replay rather than the lines below.
              Initialize(myProjectModelLifetimes.Next());
              break;
            }

            mySqlProjectState.SqlTaskHost.Set(property.Name, property.Value);
            myPropertyChangedSignal.Fire(property);
            break;
          }
          case AddUpdateRemove.Remove:
            break;
          default:
            throw new ArgumentOutOfRangeException();
        }
      });
    }

    /// <summary>
    /// Runs after the model is created. For an added variable, the local value wins unless it is
    /// empty. For example, local "" with default "dev" stores "dev".
    /// </summary>
    private void SubscribeToChanges(Lifetime lifetime)
    {
      myRdDatabaseProject.SqlCmdVariables.AdviseAddRemove(lifetime,
        delegate(AddRemove addRemove, string variableName, RdSqlCmdVariable variable)
        {
          switch (addRemove)
          {
            case AddRemove.Add:
              var value = string.IsNullOrEmpty(variable.LocalValue) ? variable.DefaultValue : variable.LocalValue;
              mySqlProjectState.SqlCmdVariables.Add(variable.Name, value);
              break;
            case AddRemove.Remove:
              mySqlProjectState.SqlCmdVariables.Remove(variableName);
              break;
            default:
              throw new ArgumentOutOfRangeException(nameof(addRemove), addRemove, null);
          }

          // Fires for removals as well, carrying the removed variable.
          mySqlCmdVariableChangedSignal.Fire(variable);
        });

      // View gives each entry its own lifetime, which ends when the entry is removed or this
      // model's lifetime ends, and that removes the reference from the list.
      myRdDatabaseProject.References.View<string, RdDatabaseProjectReference>(lifetime,
        (referenceLifetime, _, value) =>
        {
          var reference = myReferencesFactory.CreateReference(referenceLifetime, this, value, mySqlProjectState);
          myReferences.AddLifetimed(referenceLifetime, reference);
        });

      // Documents follow the same per-entry lifetime pattern, so a removed file leaves the state's
      // document list.
      myRdDatabaseProject.Files.View<string, RdSqlProjectFile>(lifetime, (documentLifetime, _, value) =>
      {
        var document = new SqlProjectDocument(documentLifetime, value, mySqlProjectState);
        mySqlProjectState.Documents.AddLifetimed(documentLifetime, document);
      });
    }

    /// <summary>
    /// Subscribes to the Change signal, not the map, so existing entries are not replayed. Only a
    /// later Add or Update of a rebuild property, such as setting DSP, starts Initialize.
    /// </summary>
    private void WaitForPropertyChange(Lifetime lifetime)
    {
      myRdDatabaseProject.Properties.Change.Advise(lifetime, mapEvent =>
      {
        switch (mapEvent.Kind)
        {
          case AddUpdateRemove.Add:
          case AddUpdateRemove.Update:
          {
            var property = mapEvent.NewValue;
            if (property == null || property.Value == null || !DoesPropertyChangeRequireModelReload(property)) break;

            Initialize(myProjectModelLifetimes.Next());
            break;
          }
          case AddUpdateRemove.Remove:
            break;
          default:
            throw new ArgumentOutOfRangeException();
        }
      });
    }

    /// <summary>
    /// The listed properties trigger a full model rebuild; any other property is just written to
    /// the existing task host.
    /// </summary>
    private static bool DoesPropertyChangeRequireModelReload(RdSqlProjectProperty property)
    {
      switch (property.Name)
      {
        case "ModelCollation":
        case "ValidateCasingOnIdentifiers":
        case "Trustworthy":
        case "AnsiPadding":
        case "AnsiNulls":
        case "QuotedIdentifier":
        case "EnableFullTextSearch":
        case "ConcatNullYieldsNull":
        case "ArithAbort":
        case "NumericRoundAbort":
        case "AnsiWarnings":
        case "DSP":
          return true;
        default:
          return false;
      }
    }

    /// <summary>
    /// Sets the initialization flag when created and clears it on Dispose, so with using the flag
    /// is cleared even if Initialize throws.
    /// </summary>
    private readonly struct InitializationCookie : IDisposable
    {
      private readonly SqlProject mySqlProject;

      public InitializationCookie(SqlProject sqlProject)
      {
        mySqlProject = sqlProject;
        mySqlProject.myIsInInitialization = true;
      }

      public void Dispose()
      {
        mySqlProject.myIsInInitialization = false;
      }
    }
  }
}
