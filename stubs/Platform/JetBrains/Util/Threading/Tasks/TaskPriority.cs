// Stand-in for the vendor platform's TaskPriority: the order in which queued work runs.
namespace JetBrains.Util.Threading.Tasks
{
  public enum TaskPriority
  {
    Low,
    Normal,
    High,
    Immediate,
    /// <summary>The priority of work that asks for none.</summary>
    Default = Normal
  }
}
