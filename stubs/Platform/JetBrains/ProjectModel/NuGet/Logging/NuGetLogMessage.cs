// Stand-in for the vendor platform's NuGetLogMessage: a message of the IDE's NuGet log.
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
  }
}
