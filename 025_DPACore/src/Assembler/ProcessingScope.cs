using System.Collections.Generic;
using System.Threading.Tasks;
using BeatyBit.Armature;
using BeatyBit.Armature.Core;
using DPA.Core.ControllerScope;
using DPA.Core.DataSessionScope;
using DPA.Core.Model;
using DPA.Core.Processing;
using JetBrains.Lifetimes;

namespace DPA.Core.Assembler
{
  /// <summary>
  /// The scope of one build configuration: its issues, their storage and the schedulers of their
  /// processing. Each issue type has a child scope of its own, for the services that differ by type.
  /// </summary>
  public class ProcessingScope : StandardScope, IProcessingScope
  {
    private readonly Dictionary<IssueType, StandardScope> myIssueTypeScopes = new Dictionary<IssueType, StandardScope>();

    public ProcessingScope(Lifetime lifetime, BuildConfigurationInfo buildConfigurationInfo, IDpaScopeConfigurator configurator,
      params Builder[] parentBuilders) : base(lifetime, parentBuilders)
    {
      BuildConfigurationInfo = buildConfigurationInfo;
      Builder.Treat<BuildConfigurationInfo>().AsInstance(buildConfigurationInfo);
      Builder.Treat<ProcessingScope>().AsInstance(this);
      Builder.Treat<IProcessingScope>().AsInstance(this);
      configurator.SetupProcessingScope(this, lifetime);
    }

    public BuildConfigurationInfo BuildConfigurationInfo { get; }

    /// <summary>The scope of the issue type, made on first use, under this scope.</summary>
    public StandardScope GetIssueTypeScopeBuilder(IssueType issueType)
    {
      lock (myIssueTypeScopes)
      {
        if (!myIssueTypeScopes.TryGetValue(issueType, out var scope))
        {
          scope = new StandardScope(Lifetime, Builder);
          myIssueTypeScopes.Add(issueType, scope);
        }
        return scope;
      }
    }

    /// <summary>Registers the locator that builds T in the scope of the issue type asked for.</summary>
    public void RegisterIssueTypeServiceLocator<T>(Lifetime lifetime) =>
      Builder.Treat<IIssueTypeServiceLocator<T>>().AsInstance(new IssueTypeServiceLocator<T>(this));

    public Task<CollectorParameters> SessionStarting(IProcessorFacade.SessionStartingArgs sessionStartingArgs, IDataSession dataSession,
      ProcessLifetime processLifetime)
    {
      var parametersService = Builder.Build<ICollectorParametersService>();
      var parameters = parametersService.GetCollectorParameters(sessionStartingArgs.UnderDebug, sessionStartingArgs.IsAttach, out _);
      if (sessionStartingArgs.IsChild)
        parameters = parametersService.GetChildSessionCollectorParameters(parameters);
      return Task.FromResult(parameters);
    }

    private sealed class IssueTypeServiceLocator<T> : IIssueTypeServiceLocator<T>
    {
      private readonly ProcessingScope myScope;

      public IssueTypeServiceLocator(ProcessingScope scope) => myScope = scope;

      public T this[IssueType issueType] => myScope.GetIssueTypeScopeBuilder(issueType).Builder.Build<T>();
    }
  }
}
