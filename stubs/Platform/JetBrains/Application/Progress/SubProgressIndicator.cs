// Stand-in for the vendor platform's sub-progress: a part of a parent progress, worth a number of
// the parent's units, that counts its own units of work.
namespace JetBrains.Application.Progress
{
  public sealed class SubProgressIndicator : IProgressIndicator
  {
    private readonly IProgressIndicator myParent;
    private readonly double myParentUnits;
    private int myUnits;

    public SubProgressIndicator(IProgressIndicator parent, double parentUnits)
    {
      myParent = parent;
      myParentUnits = parentUnits;
    }

    public bool IsCanceled => myParent.IsCanceled;
    public string TaskName { get => myParent.CurrentItemText; set => myParent.CurrentItemText = value; }
    public string CurrentItemText { get => myParent.CurrentItemText; set => myParent.CurrentItemText = value; }
    public void Start(int units) => myUnits = units;

    public void Advance(double units = 1)
    {
      if (myUnits > 0) myParent.Advance(myParentUnits * units / myUnits);
    }
  }
}
