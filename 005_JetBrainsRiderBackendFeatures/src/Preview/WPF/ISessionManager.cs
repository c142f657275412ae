/*
 * Tracks preview sessions per editor. The current session id is an observable property, and active
 * sessions are keyed by document id. A separate call handles a file path that no visible text
 * control shows.
 */
using JetBrains.Annotations;
using JetBrains.DataFlow;
using JetBrains.Rider.Model;
using JetBrains.TextControl;

namespace JetBrains.Rider.Backend.Features.Preview.WPF;

public interface ISessionManager
{
  IProperty<TextControlId> CurrentSessionId { get; }
  IDictionaryEvents<RdDocumentId, ActiveSessionDescriptor> ActiveSessions { get; }
  void CreateIfNotExist(ITextControl editor);

  void HandleDocumentIsNotShownInAnyVisibleTextControl([NotNull] string filePath);
}
