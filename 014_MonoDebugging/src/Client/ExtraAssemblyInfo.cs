using System;
using JetBrains.Annotations;
using JetBrains.Metadata.Utils;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace Mono.Debugging.Client;

public class ExtraAssemblyInfo
{
  [NotNull]
  public AssemblyNameInfo AssemblyNameInfo { get; }

  [CanBeNull]
  public FileSystemPath AssemblyLocation { get; }

  ExtraAssemblyInfo([NotNull] AssemblyNameInfo assemblyNameInfo,
                    [CanBeNull] FileSystemPath assemblyLocation)
  {
    AssemblyNameInfo = assemblyNameInfo ?? throw new ArgumentNullException(nameof(assemblyNameInfo));
    AssemblyLocation = assemblyLocation;
  }

  [CanBeNull]
  public static ExtraAssemblyInfo Create(string assemblyName, [CanBeNull] string location)
  {
    try
    {
      var propertyAssemblyNameInfo = AssemblyNameInfo.TryParse(assemblyName);
      if (propertyAssemblyNameInfo.IsNullOrEmpty())
        return null;

      var assemblyLocation = FileSystemPath.TryParse(location);

      return new ExtraAssemblyInfo(propertyAssemblyNameInfo, assemblyLocation);
    }
    catch (Exception e)
    {
      Logger.LogException(e);
      return null;
    }
  }

  public override string ToString() => $"{AssemblyNameInfo} ({AssemblyLocation})";
}
