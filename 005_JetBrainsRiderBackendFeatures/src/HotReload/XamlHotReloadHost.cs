/*
 * Connects the IDE's XAML hot reload sessions to agents running inside the launched app. For each
 * session that the protocol model publishes, the constructor finds the one provider that applies
 * to the project and answers with an entry point and agent assembly paths. When that answer is
 * non-null, it opens a socket server on the session's port. Live connections share one list.
 * Saving an editor document reads the file back and pushes its text to every connection. A
 * debugger hook posts an error if an agent is still not connected ten seconds after hot reload
 * starts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using JetBrains.Annotations;
using JetBrains.Application.I18n;
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.Debugger.Host;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Impl;
using JetBrains.ProjectModel;
using JetBrains.Rd;
using JetBrains.Rd.Impl;
using static JetBrains.Rd.Impl.SocketWire;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Backend.Features.HotReload.Settings;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.DebuggerHostToWorker;
using JetBrains.Rider.Model.HotReloadAgentModel;
using JetBrains.RdBackend.Common.Features.ProjectModel;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Resources.Settings;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Threading;
using JetBrains.Util;
using JetBrains.Util.Interop;
using Any = System.Net.IPAddress;
using RdHotReloadMessage = JetBrains.Rider.Model.RdHotReloadMessage;
using RdHotReloadMessageLevel = JetBrains.Rider.Model.RdHotReloadMessageLevel;

namespace JetBrains.Rider.Backend.Features.HotReload
{
  [SolutionComponent]
  public class XamlHotReloadHost : IDebuggerFeatureHost
  {
    private readonly ISolution mySolution;
    private readonly ShellRdDispatcher myDispatcher;
    /// <summary>
    /// Each entry is added together with its protocol lifetime, which ties the entry to that
    /// lifetime.
    /// </summary>
    private readonly List<Connection> myConnections = new List<Connection>();

    public XamlHotReloadHost(Lifetime lifetime, ISolution solution, ShellRdDispatcher dispatcher, ProjectModelViewHost viewHost, IEnumerable<IXamlHotReloadProvider> providers)
    {
      mySolution = solution;
      myDispatcher = dispatcher;
      
      var providersList = providers.ToList();
      // View runs the handler for every session already present and for each one added later,
      // passing a lifetime that ends when that session goes away.
      solution.GetProtocolSolution().GetDebuggerHotReloadModel().Sessions.View(lifetime, (sessionLifetime, sessionId, session) =>
      {
        var project = viewHost.GetItemById<IProject>(session.ProjectModelId);
        var provider = project == null ? null : providersList.SingleItem(x => x.IsApplicable(project, session.Provider));
        // Every path sets Info. The result is null when the project id is unknown or no single
        // applicable provider is found.
        if (project == null || provider == null)
        {
          session.Info.Set(new RdHotReloadInfoResult(null));
          return;
        }

        var info = GetHotReloadInfo(session, project, provider);
        session.Info.Set(new RdHotReloadInfoResult(info));

        // A null info means the configuration or entry point check failed, so no socket is opened.
        if (info != null)
          CreateConnection(sessionLifetime, sessionId, session, project, provider);
      });

      solution.GetProtocolSolution().GetRiderProjectDocumentOperationModel().AfterDocumentInEditorSaved.Advise(lifetime, AfterDocumentInEditorSavedHandler);
    }
    
    private void CreateConnection(Lifetime sessionLifetime, int sessionId, [NotNull] RdHotReloadSession session, [NotNull] IProject project, [NotNull] IXamlHotReloadProvider provider)
    {
      // The protocol lifetime is nested under Eternal rather than the session lifetime. It
      // therefore ends only through the explicit Terminate queued below, which runs after Shutdown
      // has been fired.
      var protocolLifetimeDef = Lifetime.Eternal.CreateNested();
      var protocolLifetime = protocolLifetimeDef.Lifetime;

      var hrName = $"HotReload {session.Port}";
      // Listens on every local interface at the port that the session supplies.
      var wire = new Server(protocolLifetime, myDispatcher, new IPEndPoint(Any.Any, session.Port), $"{hrName} Process");
      var protocol = new Protocol(hrName, new Serializers(), new Identities(IdKind.Server), myDispatcher, wire, protocolLifetime);
      // The model is created and advised in an action queued on the protocol's dispatcher. The
      // connection is registered only once its model exists and its message handler is attached.
      myDispatcher.Queue(() =>
      {
        var model = new HotReloadAgentModel(protocolLifetime, protocol);
        model.Initialize.Fire();
        model.Message.Advise(protocolLifetime, message =>
        {
          // Maps the agent's message level to the IDE model's level of the same name. Any other
          // value throws ArgumentOutOfRangeException.
          var level = message.Level switch
          {
            Model.HotReloadAgentModel.RdHotReloadMessageLevel.Error => Model.RdHotReloadMessageLevel.Error,
            Model.HotReloadAgentModel.RdHotReloadMessageLevel.Warning => Model.RdHotReloadMessageLevel.Warning,
            Model.HotReloadAgentModel.RdHotReloadMessageLevel.Info => Model.RdHotReloadMessageLevel.Info,
            _ => throw new ArgumentOutOfRangeException()
          };
          session.Message(new RdHotReloadMessage(level, message.Title.IMPORTANT_TODO(), message.Message.IMPORTANT_TODO()));
        });
        
        var connection = new Connection(myDispatcher, project, provider, model, session, sessionId);
        myConnections.Add(protocolLifetime, connection);
        
        // Both steps run on the dispatcher in this order, so Shutdown is fired before the protocol
        // lifetime and its wire are terminated.
        sessionLifetime.OnTermination(() => 
          myDispatcher.Queue(() =>
          {
            model.Shutdown.Fire();
            protocolLifetimeDef.Terminate();
          }));
      });

    }
    
    void IDebuggerFeatureHost.RegisterDebuggerSession(Lifetime debuggerSessionLifetime, long sessionId, DebuggerWorkerToHostModel model)
    {
      // The id raised by the debugger worker is matched against the hot reload session id stored
      // on each Connection.
      model.HotReloadStarted.Advise(debuggerSessionLifetime, id =>
      {
        ShellLifetimes
          .StartMainRead(debuggerSessionLifetime, () =>
          {
            // Nothing happens if no single connection has that id, for example when the session
            // got a null info and so never opened a socket.
            var connection = myConnections.SingleItem(x => x.SessionId == id);
            if (connection == null)
              return;

            var timeout = TimeSpan.FromSeconds(10);
            // The watchdog runs once after the timeout unless the debugger session lifetime ends
            // first. If the agent is connected by then, it stays silent. Otherwise it posts an
            // error built from the seconds value, here "10", and the provider's diagnostic text.
            mySolution.Locks.QueueAt(debuggerSessionLifetime, $"HotReload watchdog for session {connection.SessionId}", timeout, () =>
            {
              if (connection.Model.Connected.HasTrueValue())
                return;
              
              var message = Strings.UnableToInitializeHotReloadAgentIn__Text.Format(((int) timeout.TotalSeconds).ToString().NON_LOCALIZABLE(), connection.GetTimeoutDiagnostic());
              connection.Session.Message(new RdHotReloadMessage(RdHotReloadMessageLevel.Error, Strings.HotReloadIsNotActive_Caption, message));
            });
          })
          .NoAwait();
      });
    }
    
    private void AfterDocumentInEditorSavedHandler([NotNull] string pathValue)
    {
      // With no agent connections there is nowhere to send the saved text, so path parsing and
      // project lookup are skipped.
      if (myConnections.IsEmpty())
        return;
      var visualStudioInteractionPath = pathValue.ParseVirtualPathSafe(InteractionContext.Local);
      // Only non-empty absolute paths are matched against project items.
      if (visualStudioInteractionPath.IsEmpty || !visualStudioInteractionPath.IsAbsolute)
        return;
      
      
      // The read lock covers the whole loop, because project items, their projects and their
      // locations are queried on every pass.
      using (mySolution.Locks.UsingReadLock())
      foreach (var projectFile in mySolution.FindProjectItemsByLocation(visualStudioInteractionPath).OfType<IProjectFile>())
      {
        var project = projectFile.GetProject();
        // One file can match several project items. Each item in a non-shared project yields its
        // own request.
        if (project == null || project.IsSharedProject())
          continue;
        
        var relativeLocation = GetRelativeLocation(project, projectFile);
        // One of the project's target frameworks is picked to name the output assembly that is
        // sent with the request.
        var outputAssemblyName = project.GetOutputAssemblyName(project.GetRandomTargetFrameworkId());

        // The text is read back from disk, so the request carries exactly what was just saved.
        var text = visualStudioInteractionPath.ReadAllText2().Text;
        var request = new RdHotReloadRequest(relativeLocation.FullPath, outputAssemblyName, text);
        // Every connection receives the request, whichever project it was opened for.
        foreach (var connection in myConnections)
          connection.Reload(request);
      } 
    }

    [NotNull]
    private RelativePath GetRelativeLocation([NotNull] IProject project, [NotNull] IProjectFile projectFile)
    {
      // For example, project folder C:/App and file C:/App/Views/Main.xaml give Views/Main.xaml.
      var projectLocation = project.Location;
      var fileLocation = projectFile.Location;

      if (projectLocation.IsPrefixOf(fileLocation))
        return fileLocation.MakeRelativeTo(projectLocation);
      
      // For a file outside the project folder, the method climbs to the nearest linked ancestor
      // folder and makes the path relative to that folder. If there is no linked ancestor, it
      // falls back to the bare file name.
      var parent = projectFile.ParentFolder;
      while (parent != null && !parent.IsLinked)
        parent = parent.ParentFolder;

      if (parent != null)
        return fileLocation.MakeRelativeTo(parent.Location);

      return RelativePath.Parse(projectFile.Name);
    }

    [CanBeNull]
    private RdHotReloadInfo GetHotReloadInfo([NotNull] RdHotReloadSession session, [NotNull] IProject project, [NotNull] IXamlHotReloadProvider provider)
    {
      // A failed configuration check disables hot reload for the session. The user is warned only
      // when the provider supplied a message.
      if (!provider.CheckConfiguration(project, out var message))
      {
        if (message != null)
          session.Message(new RdHotReloadMessage(RdHotReloadMessageLevel.Warning, Strings.HotReloadIsDisabled_Caption, message));
        return null;
      }

      var entryPoint = provider.GetEntryPoint(project);
      if (entryPoint.IsEmpty())
        return null;
      
      // The agent path lists the Lifetime and Protocol assemblies from where they were loaded,
      // plus two DLLs located next to this assembly. The second of those depends on whether the
      // project is a .NET Core style project.
      var directory = FileSystemPath.Parse(typeof(XamlHotReloadHost).Assembly.Location).Directory;
      var agentPath = new List<string>
      {
        typeof(Lifetime).Assembly.Location,
        typeof(Protocol).Assembly.Location,
        directory.Combine("LanraRio.Core.dll").FullPath,
        project.IsDotNetCoreProject()
          ? directory.Combine("LanraRio.Maui.dll").FullPath
          : directory.Combine("LanraRio.XamarinForms.dll").FullPath
      };
      return new RdHotReloadInfo(entryPoint, agentPath);
    }
    
    
    /// <summary>
    /// Ties one agent model to the session id, project and provider it was opened for.
    /// </summary>
    private class Connection
    {
      [NotNull] private readonly IScheduler myScheduler;
      [NotNull] private readonly IProject myProject;
      [NotNull] private readonly IXamlHotReloadProvider myProvider;

      [NotNull] public readonly HotReloadAgentModel Model;
      [NotNull] public readonly RdHotReloadSession Session;
      public readonly int SessionId;

      
      public Connection([NotNull] IScheduler scheduler, [NotNull] IProject project, [NotNull] IXamlHotReloadProvider provider, [NotNull] HotReloadAgentModel model, [NotNull] RdHotReloadSession session, int sessionId)
      {
        myScheduler = scheduler;
        myProject = project;
        myProvider = provider;
        Model = model;
        Session = session;
        SessionId = sessionId;
      }

      public void Reload([NotNull] RdHotReloadRequest request)
      {
        // The save handler calls this while holding the solution read lock, so firing is queued on
        // the scheduler, the host's dispatcher, instead.
        myScheduler.Queue(() => Model.Reload.Fire(request));
      }

      [NotNull]
      public string GetTimeoutDiagnostic()
      {
        // Supplies the provider's project-specific text that is added to the watchdog's timeout
        // error.
        return myProvider.GetTimeoutDiagnostic(myProject);
      }
    }
  }
}
