/*
 * Hands back aggregate project type GUIDs as one string and returns an int status.
 */
namespace Microsoft.VisualStudio.Shell.Interop
{
    public interface IVsAggregatableProject
    {
        int GetAggregateProjectTypeGuids(out string pbstrProjTypeGuids);
    }
}
