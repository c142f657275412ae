// Stand-in for the vendor platform's IBuildToolPatcher: a shell component that adjusts a build tool
// the toolset found (its environment, say) before the tool is used.
namespace JetBrains.ProjectModel.BuildTools
{
  public interface IBuildToolPatcher
  {
    void Patch(IBuildTool buildTool);
  }
}
