// Stand-in for the vendor platform's base of the managers of the client sessions: the sessions of the
// remote clients by their ids, and the helpers that open and close a session on behalf of its client.
using System;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Util;

namespace JetBrains.IDE.PerClientComponents
{
  public abstract class ClientSessionManagerBase
  {
    protected ClientSessionManagerBase(ILogger logger) { Logger = logger; }

    protected ILogger Logger { get; }

    public IViewableMap<ClientId, IClientSession> RemoteSessions { get; } = new ViewableMap<ClientId, IClientSession>();

    /// <summary>Opens now and closes when the lifetime ends, each on behalf of the client.</summary>
    protected void BracketWithClientIdAssert(Lifetime lifetime, Action opening, Action closing, ClientId clientId) =>
      lifetime.Bracket(() => { using (ClientId.CreateCookie(clientId)) opening(); }, () => { using (ClientId.CreateCookie(clientId)) closing(); });

    protected static IReadonlyProperty<bool> GetInitializationPropertyFrom(IClientSession session) => session.IsInitialized;

    protected static Lifetime GetChildContainersLifetimeFrom(IClientSession session) => session.Lifetime;
  }
}
