/*
 * Describes a script package by id and version strings, with an enumerable of assembly references
 * and a method that returns its files.
 */
using System.Collections.Generic;

namespace NuGet.PackageManagement.VisualStudio
{
    public interface IScriptPackage
    {
        string Id { get; }

        string Version { get; }

        IEnumerable<IPackageAssemblyReference> AssemblyReferences { get; }

        IEnumerable<IScriptPackageFile> GetFiles();
    }
}
