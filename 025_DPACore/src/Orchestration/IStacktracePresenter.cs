namespace DPA.Core.Orchestration
{
  /// <summary>Shows a call stack to the user, under a title.</summary>
  public interface IStacktracePresenter
  {
    void ShowStacktrace(string title, string stacktrace);
  }
}
