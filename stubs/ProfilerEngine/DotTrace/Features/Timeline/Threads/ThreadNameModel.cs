// Stand-in for the profiling engine's name of a thread: its id and its name (empty when unnamed).
namespace JetBrains.DotTrace.Features.Timeline.Threads
{
  public readonly struct ThreadNameModel
  {
    public ThreadNameModel(uint id, string name)
    {
      Id = id;
      Name = name;
    }

    public uint Id { get; }
    public string Name { get; }
  }
}
