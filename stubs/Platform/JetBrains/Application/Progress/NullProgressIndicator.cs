// Stand-in for the vendor platform's NullProgressIndicator: a progress that nobody shows and
// nobody cancels.
namespace JetBrains.Application.Progress
{
  public sealed class NullProgressIndicator : IProgressIndicator
  {
    public static IProgressIndicator Create() => new NullProgressIndicator();
    public static IProgressIndicator Create(JetBrains.Lifetimes.Lifetime lifetime) => new NullProgressIndicator();
    public static readonly NullProgressIndicator Instance = new NullProgressIndicator();

    public bool IsCanceled => false;
    public string TaskName { get; set; }
    public string CurrentItemText { get; set; }
    public void Start(int units) { }
    public void Advance(double units = 1) { }
  }
}
