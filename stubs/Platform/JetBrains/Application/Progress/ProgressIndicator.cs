// Stand-in for the vendor platform's ProgressIndicator: the progress of a long operation, its done
// fraction of the units of work it started with; cancelled when its lifetime ends, or by its caller.
using JetBrains.DataFlow;
using JetBrains.Lifetimes;

namespace JetBrains.Application.Progress
{
  public class ProgressIndicator : ProgressIndicatorBase, IProgressIndicator
  {
    private double myUnits, myDone;

    public ProgressIndicator(Lifetime lifetime) { lifetime.OnTermination(Cancel); }

    /// <summary>The fraction of the work done, from 0 to 1.</summary>
    public IProperty<double> Fraction { get; } = new Property<double>("ProgressIndicator.Fraction", 0.0);

    public IProperty<bool> IsCanceled { get; } = new Property<bool>("ProgressIndicator.IsCanceled", false);
    bool IProgressIndicator.IsCanceled => IsCanceled.Value;
    public string TaskName { get => Name.Value; set => Name.Value = value; }
    public string CurrentItemText { get => StepName.Value; set => StepName.Value = value; }

    /// <summary>What the operation does, and the step it is at.</summary>
    public IProperty<string> Name { get; } = new Property<string>("ProgressIndicator.Name");
    public IProperty<string> StepName { get; } = new Property<string>("ProgressIndicator.StepName");

    /// <summary>From its start until it is cancelled.</summary>
    public IProperty<bool> IsRunning { get; } = new Property<bool>("ProgressIndicator.IsRunning", false);

    public override void Cancel()
    {
      IsRunning.Value = false;
      IsCanceled.Value = true;
    }

    public void Start(int units)
    {
      IsRunning.Value = true;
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
