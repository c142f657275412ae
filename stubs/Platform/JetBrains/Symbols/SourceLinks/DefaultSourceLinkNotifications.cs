// Stand-in for the vendor platform's DefaultSourceLinkNotifications: the base of the notification
// that a server of source files refused a download; one notification at a time (the next ends the
// one before), the sign-in it offers and the statistics of the user's answers.
using System;
using System.Net;
using JetBrains.Application.Notifications;
using JetBrains.Lifetimes;

namespace JetBrains.Symbols.SourceLinks
{
  public abstract class DefaultSourceLinkNotifications
  {
    private readonly SequentialLifetimes myNotifications;
    private Lifetime myCurrent;

    protected DefaultSourceLinkNotifications(Lifetime lifetime, ISourceLinkCredentialManager sourceLinkCredentialManager,
      UserNotifications userNotifications, IPrivateSourceLinkStatistics statistics)
    {
      myNotifications = new SequentialLifetimes(lifetime);
      SourceLinkCredentialManager = sourceLinkCredentialManager;
      Statistics = statistics;
    }

    /// <summary>How long a notification waits for the user's answer.</summary>
    protected TimeSpan ExpirationTimeout { get; } = TimeSpan.FromMinutes(1);

    protected ISourceLinkCredentialManager SourceLinkCredentialManager { get; }
    protected IPrivateSourceLinkStatistics Statistics { get; }

    /// <summary>Tells the user that the server refused the download of the URI.</summary>
    public abstract void NotifyUnauthorized(Uri uri, HttpStatusCode? statusCode);

    /// <summary>The lifetime of the next notification; the one before ends.</summary>
    protected Lifetime NextLifetime() => myCurrent = myNotifications.Next();

    /// <summary>Ends the notification of the lifetime, if it is the current one and still alive.</summary>
    protected void TerminateCurrentIfAlive(Lifetime lifetime)
    {
      if (lifetime.IsAlive && lifetime == myCurrent) myNotifications.TerminateCurrent();
    }

    /// <summary>The server's name and the file's, for the notification's text.</summary>
    protected static string GetShortName(Uri uri) => uri.Host + "/.../" + System.IO.Path.GetFileName(uri.LocalPath);
  }
}
