/*
 * Assembly reference carried by a package, exposed here by its name.
 */
namespace NuGet.PackageManagement.VisualStudio
{
    public interface IPackageAssemblyReference
    {
        string Name { get; }
    }
}
