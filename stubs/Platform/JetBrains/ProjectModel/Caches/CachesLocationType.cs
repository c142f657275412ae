// Stand-in for the vendor platform's CachesLocationType: where a solution's caches are kept.

namespace JetBrains.ProjectModel.Caches
{
  public enum CachesLocationType
  {
    SystemTemp,
    SourceFiles,
    Custom
  }
}
