// Stand-in for the vendor platform's AssemblyCollection: the solution's assembly model. An
// assembly is read from its file's metadata (name and module version id) when a reference to the
// file is added, and stays while references to it are held. It publishes no change of the model,
// so a batch of additions needs no grouping.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;
using JetBrains.DataFlow;
using JetBrains.Metadata.Reader.API;
using JetBrains.Metadata.Utils;
using JetBrains.ProjectModel.Model2.Assemblies.Interfaces;
using JetBrains.Util;
using AssemblyNameInfo = JetBrains.Metadata.Utils.AssemblyNameInfo;

namespace JetBrains.ProjectModel.Model2.Assemblies.Impl
{
  [SolutionComponent]
  public class AssemblyCollection : IAssemblyFactory
  {
    private readonly object myLock = new object();
    private readonly Dictionary<VirtualFileSystemPath, Assembly> myAssemblies = new Dictionary<VirtualFileSystemPath, Assembly>();

    public IDisposable AddAssembliesInBatchCookie() => Disposable.CreateAction(() => { });

    public IReadOnlyList<IAssembly> Assemblies
    {
      get { lock (myLock) return myAssemblies.Values.ToList(); }
    }

    public IAssemblyCookie AddRef(IAssemblyLocation location, string owner, IModuleReferenceResolveContext context)
    {
      lock (myLock)
      {
        if (!myAssemblies.TryGetValue(location.AssemblyPhysicalPath, out var assembly))
          myAssemblies[location.AssemblyPhysicalPath] = assembly = Read(location);
        assembly.References++;
        return new Cookie(this, assembly);
      }
    }

    private void Release(Assembly assembly)
    {
      lock (myLock)
        if (--assembly.References == 0) myAssemblies.Remove(assembly.Location.AssemblyPhysicalPath);
    }

    private static Assembly Read(IAssemblyLocation location)
    {
      try
      {
        using var stream = File.OpenRead(location.AssemblyPhysicalPath.FullPath);
        using var pe = new PEReader(stream);
        if (pe.HasMetadata)
        {
          var metadata = pe.GetMetadataReader();
          if (metadata.IsAssembly)
          {
            var name = metadata.GetAssemblyDefinition().GetAssemblyName();
            var nameInfo = new AssemblyNameInfo(name.Name, name.Version, name.CultureName, name.GetPublicKeyToken());
            return new Assembly(location, new AssemblyId(nameInfo, metadata.GetGuid(metadata.GetModuleDefinition().Mvid)), false);
          }
        }
      }
      catch (Exception e) when (e is IOException or BadImageFormatException or UnauthorizedAccessException)
      {
      }
      var missing = new AssemblyNameInfo(location.AssemblyPhysicalPath.NameWithoutExtension, null, null, null);
      return new Assembly(location, new AssemblyId(missing, Guid.Empty), true);
    }

    private sealed class Assembly : IAssembly, IAssemblyFile
    {
      public Assembly(IAssemblyLocation location, AssemblyId id, bool isMissing)
      {
        Location = location;
        Id = id;
        IsMissing = isMissing;
      }

      public int References;
      public AssemblyId Id { get; }
      public AssemblyNameInfo AssemblyName => Id.Name;
      public IAssemblyLocation Location { get; }
      public bool IsMissing { get; }
      IAssembly IAssemblyFile.Assembly => this;
      public IEnumerable<IAssemblyFile> GetFiles() => new IAssemblyFile[] { this };
      public override string ToString() => $"{AssemblyName.Name} ({Location})";
    }

    private sealed class Cookie : IAssemblyCookie
    {
      private AssemblyCollection myOwner;

      public Cookie(AssemblyCollection owner, Assembly assembly)
      {
        myOwner = owner;
        Assembly = assembly;
      }

      public IAssembly Assembly { get; }

      public void Dispose() => System.Threading.Interlocked.Exchange(ref myOwner, null)?.Release((Assembly)Assembly);
    }
  }
}
