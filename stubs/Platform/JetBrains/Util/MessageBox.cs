// Stand-in for the vendor platform's MessageBox of the backend: the message is logged, and as no
// one is there to answer a question, it is answered no.
using JetBrains.Util.Logging;

namespace JetBrains.Util
{
  public static class MessageBox
  {
    private static readonly ILogger ourLogger = Logger.GetLogger(typeof(MessageBox));

    public static bool ShowYesNo(string text, string caption)
    {
      ourLogger.Warn("{0}: {1} (answered no)", caption, text);
      return false;
    }

    public static bool ShowOKCancel(string text, string caption)
    {
      ourLogger.Warn("{0}: {1} (answered cancel)", caption, text);
      return false;
    }

    public static void ShowError(string text, string caption) => ourLogger.Error("{0}: {1}", caption, text);

    public static void ShowError(string text) => ourLogger.Error(text);
  }
}
