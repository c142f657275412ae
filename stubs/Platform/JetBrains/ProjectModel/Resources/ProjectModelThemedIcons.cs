// Stand-in for the vendor platform's ProjectModelThemedIcons: the icons of the project model, one
// class each, with its id.
using JetBrains.Application.Icons.CompiledIconsCs;
using JetBrains.UI.Icons;

namespace JetBrains.ProjectModel.Resources
{
  /// <summary>
  /// Declares one nested icon class per project-model element, each with an IconId built from its
  /// own type; the bodies hold no image data, unlike the platform's compiled icon classes.
  /// </summary>
  public static class ProjectModelThemedIcons
  {
    public sealed class Project : CompiledIconCsClass
    {
      public static readonly IconId Id = new CompiledIconCsId(typeof(Project));
    }

    public sealed class CsharpProject : CompiledIconCsClass
    {
      public static readonly IconId Id = new CompiledIconCsId(typeof(CsharpProject));
    }

    public sealed class UnloadedProject : CompiledIconCsClass
    {
      public static readonly IconId Id = new CompiledIconCsId(typeof(UnloadedProject));
    }

    public sealed class TargetFramework : CompiledIconCsClass
    {
      public static readonly IconId Id = new CompiledIconCsId(typeof(TargetFramework));
    }

    public sealed class DatabaseProject : CompiledIconCsClass
    {
      public static readonly IconId Id = new CompiledIconCsId(typeof(DatabaseProject));
    }
  

    public sealed class SolutionFolder : CompiledIconCsClass
    {
      public static readonly IconId Id = new CompiledIconCsId(typeof(SolutionFolder));
    }

    public sealed class CsharpProj : CompiledIconCsClass
    {
      public static readonly IconId Id = new CompiledIconCsId(typeof(CsharpProj));
    }

    public sealed class Directory : CompiledIconCsClass
    {
      public static readonly IconId Id = new CompiledIconCsId(typeof(Directory));
    }

    public sealed class Assembly : CompiledIconCsClass
    {
      public static readonly IconId Id = new CompiledIconCsId(typeof(Assembly));
    }
  }
}
