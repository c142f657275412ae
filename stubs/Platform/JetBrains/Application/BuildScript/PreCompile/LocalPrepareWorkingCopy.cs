// Stand-in for the vendor build system's LocalPrepareWorkingCopy: the artifact of the steps that
// prepare the local working copy (write generated files into it); it carries no data.

namespace JetBrains.Application.BuildScript.PreCompile
{
  public sealed class LocalPrepareWorkingCopy
  {
    public static readonly LocalPrepareWorkingCopy Item = new LocalPrepareWorkingCopy();

    private LocalPrepareWorkingCopy()
    {
    }
  }
}
