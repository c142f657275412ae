// Stand-in for the vendor platform's IProcessManagingStrategy: starts the previewer's process of a
// project and places the preview sessions of its markup files into it.
using System;
using JetBrains.Lifetimes;
using JetBrains.TextControl;

namespace JetBrains.MelbeTra.Features.Xaml.Previewer.Host.Sessions.SessionsPlacementStrategies
{
  public interface IProcessManagingStrategy
  {
    JetBrains.DataFlow.ISimpleSignal ProcessHasRestarted { get; }
    JetBrains.Collections.Viewable.ISignal<Guid> ProjectAssemblyConfigurationWasUpdated { get; }
    JetBrains.Collections.Viewable.ISignal<Guid> ProcessHasUnexpectedlyExited { get; }
    JetBrains.Collections.Viewable.ISignal<Guid> ProcessWasShutdown { get; }
    void RestartProcessIfNeeded(ITextControl editor);
    void TryPlaceSessionIntoProcess(ITextControl editor, Action<Lifetime, SessionData> onPlaced, Lifetime lifetime);
    void ClearSessionResources(string filePath);
    void ShutDownAllProcesses();
  }
}
