// Stand-in for the vendor platform's ProjectModelThemedIcons: the ids of the project model's icons,
// one class each.
namespace JetBrains.ProjectModel.Resources
{
  public static class ProjectModelThemedIcons
  {
    public sealed class DatabaseProject : JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsClass
    {
      public static readonly JetBrains.UI.Icons.IconId Id = new JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsId(typeof(DatabaseProject));
    }
  }
}
