// Stand-in for the vendor platform's DefaultAction: what a transaction does when it ends without
// being told.
namespace JetBrains.ProjectModel
{
  public enum DefaultAction
  {
    Commit,
    Rollback,
    None
  }
}
