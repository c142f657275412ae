// Stand-in for the vendor platform's IndentAutodetectService: the solution's detection of the
// indent that a file's text shows (a host; the code model does no analysis here).
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Psi.CodeStyle
{
  [SolutionComponent]
  public class IndentAutodetectService : IIndentAutodetectService
  {
  }
}
