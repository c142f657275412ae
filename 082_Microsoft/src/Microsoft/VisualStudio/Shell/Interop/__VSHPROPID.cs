/*
 * Hierarchy property id enum with a single member, which has a negative value.
 */
namespace Microsoft.VisualStudio.Shell.Interop
{
    public enum __VSHPROPID
    {
        VSHPROPID_RDPROJECTID = -2100
    }
}
