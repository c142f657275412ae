// Stand-in for the profiler's identity of what an event comes from, through its core.
namespace JetBrains.Profiler.Identities
{
  public interface IIdentity
  {
    CoreIdentity CoreIdentity { get; }
  }
}
