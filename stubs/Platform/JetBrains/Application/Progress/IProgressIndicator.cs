// Stand-in for the vendor platform's IProgressIndicator: the progress of a long operation, which
// the user may cancel.
namespace JetBrains.Application.Progress
{
  public interface IProgressIndicator
  {
    bool IsCanceled { get; }
    /// <summary>What the operation does now, and the item it works on.</summary>
    string TaskName { get; set; }
    string CurrentItemText { get; set; }
    /// <summary>Starts the progress with the number of units of work it has.</summary>
    void Start(int units);

    /// <summary>Starts the progress with its units of work and the name of its task.</summary>
    void Start(int units, string taskName)
    {
      Start(units);
      TaskName = taskName;
    }
    void Advance(double units = 1);
  }
}
