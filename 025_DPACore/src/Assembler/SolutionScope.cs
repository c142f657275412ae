/*
 * Builds the dependency container for a solution's analysis and keeps one processing scope per
 * build configuration. The constructor registers the storage, id generator, caches and runner as
 * singletons tied to the solution lifetime, then lets the configurator add its own registrations.
 * Processing scopes are made on first request and cached as tasks under a lock.
 * TryGetProcessingScope reports only the scopes that finished successfully. SessionStarting awaits
 * the configuration's scope and hands the session to it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BeatyBit.Armature;
using BeatyBit.Armature.Core;
using DPA.Core.ControllerScope;
using DPA.Core.DataSessionScope;
using DPA.Core.Model;
using DPA.Core.Processing;
using DPA.Core.Storage;
using DPA.Core.Storage.CollectorStorage;
using DPA.Core.Storage.Impl;
using DPA.Core.Util;
using JetBrains.Common.ArmatureExtension;
using JetBrains.Lifetimes;

namespace DPA.Core.Assembler
{
  /// <summary>
  /// The scope of the analysis of a solution: its storage, and a processing scope for each build
  /// configuration a process was started with. As a processor facade it answers, for a session
  /// that starts, what its build configuration's inspections need collected.
  /// </summary>
  public class SolutionScope : StandardScope, IProcessingScopeContainer, IProcessorFacade
  {
    private readonly IDpaScopeConfigurator myConfigurator;
    /// <summary>
    /// Holds tasks rather than scopes, so a failed creation stays recorded until it is replaced.
    /// All access locks the dictionary itself.
    /// </summary>
    private readonly Dictionary<BuildConfigurationInfo, Task<ProcessingScope>> myProcessingScopes = new Dictionary<BuildConfigurationInfo, Task<ProcessingScope>>();

    public SolutionScope(Lifetime lifetime, MainThreadLifetime mainThreadLifetime, IDpaScopeConfigurator configurator,
      params Builder[] parentBuilders) : base(lifetime, parentBuilders)
    {
      myConfigurator = configurator;
      Builder.Treat<MainThreadLifetime>().AsInstance(mainThreadLifetime);
      Builder.Treat<SolutionScope>().AsInstance(this);
      Builder.Treat<IProcessingScopeContainer>().AsInstance(this);
      Builder.Treat<IScopeRunner>().AsCreated<OnPlaceScopeRunner>().AsSingleton(lifetime);
      Builder.Treat<IStorage>().AsCreated<Storage.Impl.Storage>().AsSingleton(lifetime);
      // Not a singleton itself: each request builds IStorage, which is registered as a singleton
      // above, so the storage scope always resolves to the same storage.
      Builder.Treat<IStorageScope>().AsCreatedWith(() => Builder.Build<IStorage>());
      Builder.Treat<IIdGenerator>().AsCreated<IdGenerator>().AsSingleton(lifetime);
      Builder.Treat<IStringStorage>().AsCreated<StringStorage>().AsSingleton(lifetime);
      Builder.Treat<ISuspicionStorage>().AsCreated<SuspicionStorage>().AsSingleton(lifetime);
      // One SuspicionCache instance is exposed under both cache interfaces, so the two share its
      // state.
      Builder.Treat<SuspicionCache>().AsIs().AsSingleton(lifetime);
      Builder.Treat<ISuspicionCache>().As<SuspicionCache>();
      Builder.Treat<IMetadataCache>().As<SuspicionCache>();
      configurator.SetupSolutionScope(this, lifetime);
    }

    public void Run() => Builder.Build<IScopeRunner>().Run();

    public bool TryGetProcessingScope(BuildConfigurationInfo buildConfigurationInfo, out IProcessingScope processingScope)
    {
      lock (myProcessingScopes)
      {
        // A scope whose task did not complete successfully counts as absent, so callers never
        // receive a failed or unfinished scope.
        if (myProcessingScopes.TryGetValue(buildConfigurationInfo, out var task) && task.IsCompletedSuccessfully)
        {
          processingScope = task.Result;
          return true;
        }
      }
      processingScope = null;
      return false;
    }

    /// <summary>
    /// The processing scope of the configuration, made once; when making it fails, the next call
    /// tries again.
    /// </summary>
    public Task<ProcessingScope> GetOrCreateProcessingScopeImpl(BuildConfigurationInfo buildConfigurationInfo)
    {
      lock (myProcessingScopes)
      {
        // Creation runs synchronously inside the lock, so two callers asking for one configuration
        // never build two scopes.
        if (myProcessingScopes.TryGetValue(buildConfigurationInfo, out var existing) && !existing.IsFaulted && !existing.IsCanceled)
          return existing;
        var task = CreateProcessingScope(buildConfigurationInfo);
        myProcessingScopes[buildConfigurationInfo] = task;
        return task;
      }
    }

    private Task<ProcessingScope> CreateProcessingScope(BuildConfigurationInfo buildConfigurationInfo)
    {
      // The scope's lifetime is nested in the solution lifetime, so the scope ends with the
      // solution. On a throwing constructor it is terminated below, so whatever the scope set up
      // does not outlive the failure.
      var scopeLifetime = Lifetime.CreateNested();
      scopeLifetime.Id = $"ProcessingScope {buildConfigurationInfo}";
      try
      {
        return Task.FromResult(new ProcessingScope(scopeLifetime.Lifetime, buildConfigurationInfo, myConfigurator, Builder));
      }
      catch (OperationCanceledException e)
      {
        scopeLifetime.Terminate();
        // The continuation on the already cancelled task rethrows the caught exception. The stored
        // task therefore never completes successfully, and once it ends the next request replaces
        // it.
        return Task.FromCanceled<ProcessingScope>(new System.Threading.CancellationToken(true)).ContinueWith<ProcessingScope>(_ => throw e);
      }
      catch (Exception e)
      {
        scopeLifetime.Terminate();
        return Task.FromException<ProcessingScope>(e);
      }
    }

    public async Task<CollectorParameters> SessionStarting(IProcessorFacade.SessionStartingArgs sessionStartingArgs, IDataSession dataSession,
      ProcessLifetime processLifetime)
    {
      // A creation failure propagates to this caller, and a later session retries the creation.
      var processingScope = await GetOrCreateProcessingScopeImpl(sessionStartingArgs.BuildConfigurationInfo);
      return await processingScope.SessionStarting(sessionStartingArgs, dataSession, processLifetime);
    }
  }
}
