/*
 * Exposes a metadata reader assembly through the lite interface. It passes the name, full name and
 * module version id straight through, and keeps the reader's own object reachable.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.MetadataLite.JetMetadataLite
{
  public sealed class JetMetadataAssemblyLite : IMetadataAssemblyLite
  {
    public JetMetadataAssemblyLite([NotNull] IMetadataAssembly assembly) => MetadataAssembly = assembly;

    [NotNull] public IMetadataAssembly MetadataAssembly { get; }

    public string Name => MetadataAssembly.AssemblyName.Name;

    public string FullName => MetadataAssembly.AssemblyName.FullName;

    public Guid? Mvid => MetadataAssembly.Mvid;
  }
}
