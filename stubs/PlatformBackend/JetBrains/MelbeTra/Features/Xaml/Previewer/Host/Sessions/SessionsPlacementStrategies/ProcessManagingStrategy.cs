// Stand-in for the vendor platform's previewer process strategy. The previewer's process renders
// markup with the Windows UI framework, which does not run here: no process starts or exits, and each
// markup document shown in an editor gets its session's model, which lives while its editor is open,
// until its resources are cleared or the processes shut down; nothing renders into it.
using System;
using System.Collections.Generic;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.DocumentManagers;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.XamlPreviewer.Model;
using JetBrains.TextControl;
using JetBrains.Application.BuildScript.Application.Zones;

namespace JetBrains.MelbeTra.Features.Xaml.Previewer.Host.Sessions.SessionsPlacementStrategies
{
  [SolutionComponent]
  [ZoneMarker(typeof(XamlPreviewerZone))]
  public class ProcessManagingStrategy : IProcessManagingStrategy
  {
    private readonly DocumentManager myDocumentManager;
    private readonly Dictionary<string, LifetimeDefinition> mySessions = new Dictionary<string, LifetimeDefinition>();

    public ProcessManagingStrategy(DocumentManager documentManager) => myDocumentManager = documentManager;

    public ISimpleSignal ProcessHasRestarted { get; } = new SimpleSignal("ProcessManagingStrategy::ProcessHasRestarted");
    public ISignal<Guid> ProjectAssemblyConfigurationWasUpdated { get; } = new Signal<Guid>();
    public ISignal<Guid> ProcessHasUnexpectedlyExited { get; } = new Signal<Guid>();
    public ISignal<Guid> ProcessWasShutdown { get; } = new Signal<Guid>();

    public void RestartProcessIfNeeded(ITextControl editor)
    {
    }

    public void TryPlaceSessionIntoProcess(ITextControl editor, Action<Lifetime, SessionData> onPlaced, Lifetime lifetime)
    {
      var filePath = editor.Document.Moniker;
      var project = myDocumentManager.TryGetProjectFile(editor.Document)?.GetProject();
      if (project == null || mySessions.ContainsKey(filePath))
        return;
      var definition = lifetime.Intersect(editor.Lifetime).CreateNested();
      mySessions[filePath] = definition;
      definition.Lifetime.OnTermination(() => mySessions.Remove(filePath));
      onPlaced(definition.Lifetime, new SessionData(new XamlPreviewSession(filePath), project.Guid));
    }

    public void ClearSessionResources(string filePath)
    {
      if (mySessions.TryGetValue(filePath, out var definition))
        definition.Terminate();
    }

    public void ShutDownAllProcesses()
    {
      foreach (var definition in new List<LifetimeDefinition>(mySessions.Values))
        definition.Terminate();
    }
  }
}
