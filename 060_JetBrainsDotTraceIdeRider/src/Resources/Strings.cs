namespace JetBrains.DotTrace.Ide.Rider.Resources
{
  /// <summary>
  /// The texts of the performance profiler's IDE plug-in that its actions read, each with its own
  /// name as its text.
  /// </summary>
  public static class Strings
  {
    public static string AnalyzeWithAiActionText => nameof(AnalyzeWithAiActionText);
  }
}
