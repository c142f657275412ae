/*
 * Reads an item's property, chosen by item id and property id, into an out object.
 */
namespace Microsoft.VisualStudio.Shell.Interop
{
    public interface IVsHierarchy
    {
        int GetProperty(uint itemid, int propid, out object pvar);
    }
}
