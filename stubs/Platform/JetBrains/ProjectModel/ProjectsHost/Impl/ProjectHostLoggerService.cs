// Stand-in for the vendor platform's ProjectHostLoggerService: whether the project hosts log their
// design-time builds (the shell's global service says so for all of them).
namespace JetBrains.ProjectModel.ProjectsHost.Impl
{
  public class ProjectHostLoggerService
  {
    public abstract class GlobalService
    {
      /// <summary>Whether the design-time builds are always logged.</summary>
      public abstract bool AlwaysEnabled { get; }
    }
  }
}
