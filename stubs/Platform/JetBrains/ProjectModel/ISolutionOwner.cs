// Stand-in for the vendor platform's ISolutionOwner: whether the solution is the real one of the
// process (and not a temporary one made for a look-up).
namespace JetBrains.ProjectModel
{
  public interface ISolutionOwner
  {
    bool IsRealSolutionOwner { get; }
  }
}
