/*
 * Looks up a project hierarchy by its unique name and returns it through an out parameter.
 */
namespace Microsoft.VisualStudio.Shell.Interop
{
    public interface IVsSolution
    {
        int GetProjectOfUniqueName(string pszUniqueName, out IVsHierarchy ppHierarchy);
    }
}
