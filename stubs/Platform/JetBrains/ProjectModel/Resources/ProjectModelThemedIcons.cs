// Stand-in for the vendor platform's ProjectModelThemedIcons: the ids of the project model's icons,
// one class each.
using JetBrains.Application.Icons.CompiledIconsCs;
using JetBrains.UI.Icons;

namespace JetBrains.ProjectModel.Resources
{
  public static class ProjectModelThemedIcons
  {
    public sealed class TargetFramework : CompiledIconCsClass
    {
      public static readonly IconId Id = new CompiledIconCsId(typeof(TargetFramework));
    }

    public sealed class DatabaseProject : CompiledIconCsClass
    {
      public static readonly IconId Id = new CompiledIconCsId(typeof(DatabaseProject));
    }
  }
}
