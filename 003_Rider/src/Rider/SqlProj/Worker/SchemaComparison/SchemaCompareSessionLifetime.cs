/*
 * Wraps a Lifetime as a distinct session-lifetime type, with implicit conversions both ways, so
 * the session constructor can pass it straight to SubscribeToSession's Lifetime parameter.
 */
using JetBrains.Lifetimes;

namespace Rider.SqlProj.Worker.SchemaComparison
{ 
  public class SchemaCompareSessionLifetime
  {
    public Lifetime SessionLifetime { get; }

    public SchemaCompareSessionLifetime(Lifetime sessionLifetime)
    {
      SessionLifetime = sessionLifetime;
    }

    public static implicit operator SchemaCompareSessionLifetime(Lifetime lifetime) => new SchemaCompareSessionLifetime(lifetime);
    public static implicit operator Lifetime(SchemaCompareSessionLifetime wrapper) => wrapper.SessionLifetime;
  }
}
