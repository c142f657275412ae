// Stand-in for the vendor platform's verdict of a host's run: the exit code its program leaves
// with.
namespace JetBrains.Application.Environment.HostParameters
{
  public sealed class JetHostRunVerdict
  {
    public JetHostRunVerdict(int errorCode) { ErrorCode = errorCode; }

    public int ErrorCode { get; }
  }
}
