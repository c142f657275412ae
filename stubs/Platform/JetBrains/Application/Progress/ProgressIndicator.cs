// Stand-in for the vendor platform's ProgressIndicator: the progress of a long operation, its done
// fraction of the units of work it started with; cancelled when its lifetime ends, or by its caller.
using JetBrains.DataFlow;
using JetBrains.Lifetimes;

namespace JetBrains.Application.Progress
{
  public class ProgressIndicator : IProgressIndicator
  {
    private double myUnits, myDone;

    public ProgressIndicator(Lifetime lifetime) { lifetime.OnTermination(() => IsCanceled.Value = true); }

    /// <summary>The fraction of the work done, from 0 to 1.</summary>
    public IProperty<double> Fraction { get; } = new Property<double>("ProgressIndicator.Fraction", 0.0);

    public IProperty<bool> IsCanceled { get; } = new Property<bool>("ProgressIndicator.IsCanceled", false);
    bool IProgressIndicator.IsCanceled => IsCanceled.Value;
    public string TaskName { get; set; }
    public string CurrentItemText { get; set; }

    public void Start(int units)
    {
      myUnits = units;
      myDone = 0;
      Fraction.Value = 0;
    }

    public void Advance(double units = 1)
    {
      myDone += units;
      Fraction.Value = myUnits > 0 ? System.Math.Min(1, myDone / myUnits) : 1;
    }
  }
}
