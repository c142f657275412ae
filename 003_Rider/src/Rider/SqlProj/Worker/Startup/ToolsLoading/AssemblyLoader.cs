/*
 * Resolves assemblies by name from a list of tool directories, searched in order, and memoizes the
 * outcome per full assembly name. Satellite resource assemblies for a specific culture are looked
 * up in culture subfolders, walking from the specific culture to its parents before trying the
 * base folder. All other assemblies are loaded from the first directory that contains the file.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using JetBrains.Diagnostics;
using JetBrains.Util;
using JetBrains.Util.Logging;
using JetBrains.Util.Special;

namespace Rider.SqlProj.Worker.Startup.ToolsLoading
{
  internal static class AssemblyLoader
  {
    private static readonly ILog ourLogger = Logger.GetLogger(typeof(SsdtLoader));
    /// <summary>
    /// Keyed by AssemblyName.FullName. Null results are stored too, so a name that was not found is
    /// not searched for again.
    /// </summary>
    private static readonly Dictionary<string, Assembly> ourAssemblyCache = new Dictionary<string, Assembly>();

    public static Assembly LoadAssembly(IEnumerable<FileSystemPath> ssdtPaths, string dllName)
    {
      var assemblyName = new AssemblyName(dllName);
      if (ourAssemblyCache.TryGetValue(assemblyName.FullName, out var cachedAssembly))
        return cachedAssembly;

      ourLogger.Info($"Assembly with name = {dllName} requested");

      var requestedAssembly = IsResourcesAssembly(assemblyName) 
        ? LoadResourcesAssembly(ssdtPaths, assemblyName) 
        : LoadRegularAssembly(ssdtPaths, assemblyName);

      ourAssemblyCache.Add(assemblyName.FullName, requestedAssembly);

      if (requestedAssembly == null)
      {
        ourLogger.Warn($"Requested assembly = {dllName} was not found");
      }

      return requestedAssembly;
    }

    private static bool IsResourcesAssembly(AssemblyName assemblyName)
    {
      // A name ending in .resources counts as a satellite only for a non-invariant culture. With
      // the invariant culture it takes the regular path.
      return assemblyName.Name.EndsWith(".resources", StringComparison.OrdinalIgnoreCase) && !IsInvariant(assemblyName.CultureInfo);
    }

    private static Assembly LoadRegularAssembly(IEnumerable<FileSystemPath> ssdtPaths, AssemblyName assemblyName)
    {
      var nameWithExtension = GetNameWithExtension(assemblyName);
      foreach (var ssdtPath in ssdtPaths)
      {
        var pathForAssembly = ssdtPath.Combine(nameWithExtension);
        if (pathForAssembly.ExistsFile)
          return Assembly.LoadFrom(pathForAssembly.FullPath);
      }

      return null;
    }

    private static Assembly LoadResourcesAssembly(IEnumerable<FileSystemPath> ssdtPaths, AssemblyName assemblyName)
    {
      var nameWithExtension = GetNameWithExtension(assemblyName);
      var assemblyCulture = assemblyName.CultureInfo;
      
      foreach (var ssdtPath in ssdtPaths)
      {
        var folderWithCulture = FindFolderWithCulture(ssdtPath, nameWithExtension, assemblyCulture);
        if (folderWithCulture != null)
          return Assembly.LoadFrom(folderWithCulture.FullPath);
      }

      return null;
    }
    
    private static FileSystemPath FindFolderWithCulture(FileSystemPath basePath, string dllName, CultureInfo assemblyCulture)
    {
      // Example for culture de-DE and Foo.resources.dll: it tries
      // basePath/de-DE/Foo.resources.dll, then basePath/de/Foo.resources.dll. The parent of de is
      // the invariant culture, which ends the loop, so basePath/Foo.resources.dll is the last
      // candidate.
      while (assemblyCulture != null && !IsInvariant(assemblyCulture))
      {
        var withCulture = basePath.Combine(assemblyCulture.Name).Combine(dllName);
        if (withCulture.ExistsFile)
          return withCulture;

        assemblyCulture = assemblyCulture.Parent;
      }

      var invariantCulturePath = basePath.Combine(dllName);
      if (!invariantCulturePath.ExistsFile)
        return null;
      
      return invariantCulturePath;
    }
    
    private static string GetNameWithExtension(AssemblyName assemblyName)
    {
      // Names already ending in .dll or .exe are used unchanged; otherwise .dll is appended, so
      // Foo becomes Foo.dll.
      if (assemblyName.Name.EndsWith(".dll", StringComparison.OrdinalIgnoreCase))
        return assemblyName.Name;
      if (assemblyName.Name.EndsWith(".exe", StringComparison.OrdinalIgnoreCase))
        return assemblyName.Name;
      
      return assemblyName.Name + ".dll";
    }

    private static bool IsInvariant(CultureInfo cultureInfo)
    {
      return Equals(cultureInfo, CultureInfo.InvariantCulture);
    }
  }
}
