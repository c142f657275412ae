/*
 * Builds the project file path for an assembly's DLL. The file name is read from the assembly
 * metadata in the raw bytes, falling back to the SQL assembly name. The file is placed in the
 * folder the context assigns to the element. Subclasses then post-process the combined path.
 */
using Microsoft.Data.Tools.Schema.SchemaModel;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Models;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Utils.Assemblies.Paths
{
  internal abstract class AssemblyPathProvider
  {
    protected abstract string PostProcessPath(string path);

    public string GetPath(byte[] assemblyContents, AssemblyInformation assemblyInfo, ProjectUpdateContext context, IModelElement sqlAssembly)
    {
      string assemblyName = GetAssemblyName(assemblyContents);
      // For example, bytes whose metadata name is Foo give Foo.dll. A null metadata name falls
      // back to the SQL assembly name.
      string fileName = (assemblyName ?? assemblyInfo.SqlAssemblyName) + ".dll";
      string path = context.GetPath(sqlAssembly);
      string assemblyPath = System.IO.Path.Combine(path, fileName);
      return PostProcessPath(assemblyPath);
    }

    private static string GetAssemblyName(byte[] assemblyContents)
    {
      // The bytes must be a valid PE image with metadata; otherwise the reader throws and no path
      // is produced.
      using (MemoryStream stream = new MemoryStream(assemblyContents))
      {
        using (PEReader peReader = new PEReader(stream))
        {
          AssemblyDefinition assemblyDefinition = CreateAssemblyDefinition(peReader.GetMetadataReader());
          return assemblyDefinition.GetAssemblyName().Name;
        }
      }
    }

    private static AssemblyDefinition CreateAssemblyDefinition(MetadataReader metadataReader)
    {
      bool IsDesiredConstructor(ConstructorInfo constructorInfo)
      {
        ParameterInfo[] parameters = constructorInfo.GetParameters();
        return parameters.Length == 1 &&
               parameters[0].ParameterType == typeof(MetadataReader);
      }

      // AssemblyDefinition is built by reflection, invoking its non-public instance constructor
      // that takes a single MetadataReader. If no such constructor is found, FirstOrDefault gives
      // null and the Invoke call throws.
      return (AssemblyDefinition) typeof(AssemblyDefinition)
        .GetConstructors(BindingFlags.Instance | BindingFlags.NonPublic)
        .FirstOrDefault(IsDesiredConstructor)
        .Invoke(new object[]
        {
          metadataReader
        });
    }
  }
}
