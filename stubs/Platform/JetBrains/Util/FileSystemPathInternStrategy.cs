// Stand-in for the vendor platform's FileSystemPathInternStrategy: whether a parsed path is kept
// in the path cache.
namespace JetBrains.Util
{
  public enum FileSystemPathInternStrategy
  {
    INTERN,
    TRY_GET_INTERNED_BUT_DO_NOT_INTERN,
    DO_NOT_INTERN,
    Neighbour,
    Default = INTERN,
    Unspecified = INTERN,
    Intern = INTERN
  }
}
