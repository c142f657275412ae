/*
 * API controller command backed by Entity Framework. It passes the caller's model and data context
 * class names through overridden properties and decides SQLite use from platform and framework.
 */
using JetBrains.ProjectModel;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Scaffolding.AspNetCodeGenerator.Command.Controller
{
  public class AddApiControllerEntityFramework : GenerateApiBase
  {
    public AddApiControllerEntityFramework(IProject project, string name, IProjectFolder location,
      string modelClass, string dataContextClass, int bootstrapVersion) : base(project, name, location, bootstrapVersion)
    {
      ModelClass = modelClass;
      DataContextClass = dataContextClass;
    }

    public override string ModelClass { get; }
    public override string DataContextClass { get; }
    /// <summary>
    /// True only off Windows when the target framework's major version is above 2; for example,
    /// major 3 on Linux gives true, and on Windows gives false.
    /// </summary>
    public override bool UseSqlite => !PlatformUtil.IsRunningUnderWindows && Project.GetCurrentTargetFrameworkId().Version.Major > 2;
  }
}
