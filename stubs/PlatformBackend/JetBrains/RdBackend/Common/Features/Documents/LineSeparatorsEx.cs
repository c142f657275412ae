// Stand-in for the vendor platform's conversion of the IDE's line separator setting to the backend's line ending.
using JetBrains.Rider.Model;
using JetBrains.Util.Text;

namespace JetBrains.RdBackend.Common.Features.Documents
{
  public static class LineSeparatorsEx
  {
    public static LineEnding ToBackend(this LineSeparators separator) => separator switch
    {
      LineSeparators.CRLF => LineEnding.CRLF,
      LineSeparators.CR => LineEnding.CR,
      _ => LineEnding.LF
    };
  }
}
