// Stand-in for the vendor platform's ActionScope: what a code cleanup runs on.
namespace JetBrains.MelbeTra.Features.Altering.CodeCleanup
{
  public enum ActionScope
  {
    NothingToDo,
    OneFile,
    OneFileRange,
    Directory,
    Project,
    Solution
  }
}
