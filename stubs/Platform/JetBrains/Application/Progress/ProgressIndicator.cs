// Stand-in for the vendor platform's ProgressIndicator: the progress of work under a lifetime, which can be cancelled.
using JetBrains.DataFlow;
using JetBrains.Lifetimes;

namespace JetBrains.Application.Progress
{
  public class ProgressIndicator : IProgressIndicator
  {
    public ProgressIndicator(Lifetime lifetime) { lifetime.OnTermination(() => IsCanceled.Value = true); }

    public IProperty<bool> IsCanceled { get; } = new Property<bool>("ProgressIndicator.IsCanceled", false);
    bool IProgressIndicator.IsCanceled => IsCanceled.Value;
    public string TaskName { get; set; }
    public string CurrentItemText { get; set; }
    public void Start(int units) { }
    public void Advance(double units = 1) { }
  }
}
