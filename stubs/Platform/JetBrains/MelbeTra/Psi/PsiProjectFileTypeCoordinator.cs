// Stand-in for the vendor platform's PsiProjectFileTypeCoordinator: the services of the code model's
// file types, such as their icons (the code model's stand-in registers none).
using JetBrains.ProjectModel;
using JetBrains.UI.Icons;

namespace JetBrains.MelbeTra.Psi
{
  [SolutionComponent]
  public class PsiProjectFileTypeCoordinator
  {
    public PsiProjectFileTypeCoordinator() { Instance = this; }

    /// <summary>The one of the open solution.</summary>
    public static PsiProjectFileTypeCoordinator Instance { get; private set; }

    public ProjectFileTypeService TryGetService(ProjectFileType projectFileType) => null;

    public sealed class ProjectFileTypeService
    {
      public IconId Icon { get; init; }
    }
  }
}
