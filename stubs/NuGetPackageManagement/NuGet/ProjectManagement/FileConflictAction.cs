// Stand-in for NuGet's FileConflictAction: what to do with a file that a package would overwrite.
namespace NuGet.ProjectManagement
{
  public enum FileConflictAction
  {
    PromptUser,
    Overwrite,
    OverwriteAll,
    Ignore,
    IgnoreAll
  }
}
