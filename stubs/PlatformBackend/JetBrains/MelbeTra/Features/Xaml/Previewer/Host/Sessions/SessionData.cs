// Stand-in for the vendor platform's data of a session placed into a previewer process: the session's
// model and the project whose process holds it.
using System;
using JetBrains.Rider.XamlPreviewer.Model;

namespace JetBrains.MelbeTra.Features.Xaml.Previewer.Host.Sessions
{
  public class SessionData
  {
    public SessionData(XamlPreviewSession session, Guid processId)
    {
      Session = session;
      ProcessId = processId;
    }

    public XamlPreviewSession Session { get; }
    public Guid ProcessId { get; }
  }
}
