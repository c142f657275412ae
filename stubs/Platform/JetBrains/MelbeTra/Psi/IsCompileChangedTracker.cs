// Stand-in for the vendor platform's IsCompileChangedTracker: the code model's follower of the
// Compile items of the projects (the code model is the IDE's; nothing here follows them).
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Psi
{
  [SolutionComponent]
  public class IsCompileChangedTracker
  {
  }
}
