using JetBrains.Common.Util.Metadata;
using JetBrains.Common.Util.Transforms;

namespace JetBrains.DotTrace.Api.Viewer
{
  /// <summary>The filters of a snapshot the viewer shows.</summary>
  public interface IFiltersControllerApi
  {
    void SetMergedFunctionRoot(FunctionUIDm function);
    void SetRangeFilter(ModelRange? range);
    void SetAnalysisSubjectFilter(AnalysisSubject subject);
    void SetUiFreezeFilter(bool uiFreeze);
    void SetThreadStateFilter(ThreadState state);
  }

  /// <summary>What the viewer measures the calls by.</summary>
  public enum AnalysisSubject
  {
    WallTime,
    SqlAnalysis
  }

  /// <summary>The threads' state the viewer shows the time of.</summary>
  public enum ThreadState
  {
    Running,
    Background
  }
}
