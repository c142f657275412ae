/*
 * Holds a package file path and reports its file name, without directories, as the reference name.
 */
using System.IO;

namespace NuGet.PackageManagement.VisualStudio
{
    internal class PackageAssemblyReference : IPackageAssemblyReference
    {
        private string _path;

        public PackageAssemblyReference(string path) => _path = path;

        /// <summary>
        /// Keeps only the last path segment, so "lib/net45/a.dll" yields "a.dll".
        /// </summary>
        public string Name => Path.GetFileName(_path);
    }
}
