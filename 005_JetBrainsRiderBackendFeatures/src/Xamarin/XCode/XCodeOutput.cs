/*
 * Sends Xcode-related log output to two places: a local logger and the Xamarin features protocol
 * model's Xcode log. The abstract base class adds overloads that take a subject or a file. These
 * format the text as "subject: message" and pass it to the five abstract single-string methods.
 * The solution component implements those methods, and each severity goes to a different logger
 * level.
 */
#nullable disable
using JetBrains.Application.I18n;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Xamarin.XCode
{
  public abstract class XCodeOutput
  {
    public abstract void Trace(string message);

    public abstract void System(string title);

    public abstract void Info(string message);

    public abstract void Warning(string message);

    public abstract void Error(string message);

    /// <summary>
    /// Starts a timestamped banner on a new line using local time. For example, "Build" at 14:05:09
    /// becomes "\n&gt; Build (14:05:09)". It is sent through System, so it reaches both the logger
    /// and the model.
    /// </summary>
    public void Operation(string title)
    {
      System(
        ($"\n> {title} ({(global::System.DateTime.Now):HH:mm:ss})").NON_LOCALIZABLE());
    }

    /// <summary>
    /// Only the file's name is used as the subject, not its full path.
    /// </summary>
    public void Trace(VirtualFileSystemPath file, string message)
    {
      Trace(file.Name, message);
    }

    public void Trace(string subject, string message)
    {
      Trace(Pattern(subject, message));
    }

    public void Info(VirtualFileSystemPath file, string message)
    {
      Info(file.Name, message);
    }

    public void Info(string subject, string message)
    {
      Info(Pattern(subject, message));
    }

    public void Warning(VirtualFileSystemPath file, string message)
    {
      Warning(file.Name, message);
    }

    public void Warning(string subject, string message)
    {
      Warning(Pattern(subject, message));
    }

    public void Error(VirtualFileSystemPath file, string message)
    {
      Error(file.Name, message);
    }

    public void Error(string subject, string message)
    {
      Error(Pattern(subject, message));
    }

    /// <summary>
    /// For example, Pattern("Info.plist", "saved") gives "Info.plist: saved".
    /// </summary>
    private string Pattern(string subject, string message)
    {
      return
        (subject + ": " + message).NON_LOCALIZABLE();
    }
  }

  [SolutionComponent]
  public class XCodeOutputHost: XCodeOutput
  {
    private readonly ILogger myLogger;
    private readonly XCodeModel myModel;

    public XCodeOutputHost(ILogger logger, ISolution solution)
    {
      myLogger = logger;
      myModel = solution.GetProtocolSolution().GetXamarinFeaturesModel().XCodeModel;
    }

    /// <summary>
    /// Trace output goes only to the logger and is never sent to the model.
    /// </summary>
    public override void Trace(string message)
    {
      myLogger.Trace(message);
    }

    public override void System(string title)
    {
      myLogger.Info(title);
      myModel.Log(new XCodeLogMessage(title, Level.System));
    }

    public override void Info(string message)
    {
      // Info and Warning are logged locally at Verbose level, but the model still gets their own
      // levels.
      myLogger.Verbose(message);
      myModel.Log(new XCodeLogMessage(message, Level.Info));
    }

    public override void Warning(string message)
    {
      myLogger.Verbose(message);
      myModel.Log(new XCodeLogMessage(message, Level.Warning));
    }

    public override void Error(string message)
    {
      // Errors are logged locally at Warn level and sent to the model as Error.
      myLogger.Warn(message);
      myModel.Log(new XCodeLogMessage(message, Level.Error));
    }
  }
}
