// Stand-in for the vendor platform's NuGetLogMessage: a message of the IDE's NuGet log, and the
// messages that the IDE's own NuGet support writes at each level.
namespace JetBrains.ProjectModel.NuGet.Logging
{
  public class NuGetLogMessage
  {
    public NuGetLogMessage(NuGetLogLevel level, NuGetLogContext context, string text)
    {
      Level = level;
      Context = context;
      Text = text;
    }

    public NuGetLogLevel Level { get; }
    public NuGetLogContext Context { get; }
    public string Text { get; }
    public string FormatWithCode() => Text;

    public static NuGetLogMessage IdeDebug(string text) => new NuGetLogMessage(NuGetLogLevel.Debug, NuGetLogContext.Common, text);
    public static NuGetLogMessage IdeVerbose(string text) => new NuGetLogMessage(NuGetLogLevel.Verbose, NuGetLogContext.Common, text);
    public static NuGetLogMessage IdeInfo(string text) => new NuGetLogMessage(NuGetLogLevel.Information, NuGetLogContext.Common, text);
    public static NuGetLogMessage IdeError(string text) => new NuGetLogMessage(NuGetLogLevel.Error, NuGetLogContext.Common, text);
    public static NuGetLogMessage Exception(string text, System.Exception exception) => new NuGetLogMessage(NuGetLogLevel.Error, NuGetLogContext.Common, text + System.Environment.NewLine + exception);
  }
}
