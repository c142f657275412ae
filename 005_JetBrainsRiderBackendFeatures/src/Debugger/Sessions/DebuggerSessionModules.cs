/*
 * Records which assemblies a debugger session has loaded, with their files and symbol paths, so
 * that assemblies and pdbs can be found by full name, simple name, file location or module version
 * id (MVID). Each assembly gets one AssemblyInfo that both maps share. The lookups by name and
 * location may run on any thread and take myLock. Every method that writes to the maps or lists
 * asserts the main thread and takes the same lock around the write. AddAssembly must run before
 * file or symbol calls for that MVID, because those calls do nothing when the MVID is unknown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.Threading;
using JetBrains.Collections;
using JetBrains.Metadata.Reader.API;
using JetBrains.Metadata.Utils;
using JetBrains.ProjectModel.Model2.Assemblies.Interfaces;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Debugger.Sessions
{
  /// <summary>
  /// Contains all (untrusted) code modules used in debugger session:
  /// executables, libraries, pdb-files etc.
  /// Contains module only if it was added with <see cref="AddAssembly"/>.
  /// </summary>
  internal class DebuggerSessionModules
  {
    /// <summary>
    /// Used only to assert that writers and MVID lookups run on the main thread.
    /// </summary>
    [NotNull] private readonly IShellLocks myLocks;

    /// <summary>
    /// Guards both maps and the file and symbol lists inside each AssemblyInfo, since readers on
    /// other threads enumerate those lists.
    /// </summary>
    [NotNull] private readonly object myLock = new object();

    /// <summary>
    /// Keyed by full assembly name, so a later assembly with the same name takes over this entry
    /// and name lookups return the most recent one.
    /// </summary>
    [NotNull] private readonly Dictionary<AssemblyNameInfo, AssemblyInfo> myByNameMap =
      new Dictionary<AssemblyNameInfo, AssemblyInfo>();

    /// <summary>
    /// All writes to this map happen on the main thread, so main-thread reads through
    /// GetAssemblyInfo need no lock.
    /// </summary>
    [NotNull] private readonly Dictionary<Guid, AssemblyInfo> myByMvidMap = new Dictionary<Guid, AssemblyInfo>();

    /// <summary>
    /// One instance sits in both maps, so a file or symbol change made through either map shows in
    /// both.
    /// </summary>
    private class AssemblyInfo
    {
      public IAssembly Assembly { get; }
      public Guid Mvid { get; }
      public AssemblyNameInfo AssemblyName { get; }
      public List<IAssemblyFile> AssemblyFiles { get; }
      public List<FileSystemPath> Symbols { get; }

      public AssemblyInfo(IAssembly assembly)
      {
        Assembly = assembly;
        Mvid = Assembly.Id.Mvid;
        AssemblyName = Assembly.AssemblyName;
        // Files are captured once at creation; later changes arrive through AddFile and
        // RemoveFile.
        AssemblyFiles = assembly.GetFiles().ToList();
        Symbols = new List<FileSystemPath>();
      }

      public IAssemblyFile FindFileByLocation(IAssemblyLocation assemblyLocation) => AssemblyFiles.FirstOrDefault(x => x.Location.Equals(assemblyLocation));

      /// <summary>
      /// Skips files whose physical path converts to null and returns an array, so callers get a
      /// copy that does not change after the lock is released.
      /// </summary>
      public ICollection<FileSystemPath> GetPaths() => AssemblyFiles.SelectNotNull(x => x.Location.AssemblyPhysicalPath.ToNativeFileSystemPath()).ToArray();

      public void AddSymbols(FileSystemPath pathToSymbols) => Symbols.Add(pathToSymbols);

      /// <summary>
      /// List.Remove drops only the first equal entry, and AddSymbols does not check for
      /// duplicates, so a path added twice needs two removals.
      /// </summary>
      public void RemoveSymbols(FileSystemPath pathToSymbols) => Symbols.Remove(pathToSymbols);

      public void AddFile(IAssemblyFile file) => AssemblyFiles.Add(file);

      public void RemoveFile(IAssemblyFile file) => AssemblyFiles.Remove(file);
    }

    public DebuggerSessionModules([NotNull] IShellLocks locks) => myLocks = locks;

    /// <summary>
    /// Thread safe. Searches for assemblies by full assembly name.
    /// </summary>
    [CanBeNull]
    [ThreadSafe]
    public FileSystemPath GetPathByAssemblyName([NotNull] AssemblyNameInfo assemblyNameInfo)
    {
      lock (myLock)
      {
        var d = myByNameMap.TryGetValue(assemblyNameInfo);
        // Null when the name is unknown or none of its files has a native path; otherwise the path
        // of the first file that has one.
        return d?.GetPaths().FirstOrDefault();
      }
    }

    /// <summary>
    /// Thread safe. Searches for assemblies by simple name.
    /// </summary>
    [CanBeNull]
    [ThreadSafe]
    public FileSystemPath GetPathByAssemblyName([NotNull] string assemblyName)
    {
      lock (myLock)
      {
        // Linear scan comparing only the simple name; when several versions share a name,
        // dictionary enumeration order decides which one is returned.
        foreach (var (nameKey, assemblyInfo) in myByNameMap)
          if (nameKey.Name.Equals(assemblyName))
            return assemblyInfo.GetPaths().FirstOrDefault();
      }

      return null;
    }

    /// <summary>
    /// Thread safe. Returns symbols registered for the assembly at the given location.
    /// </summary>
    [ThreadSafe]
    [NotNull]
    public ICollection<FileSystemPath> GetPdbs([NotNull] IAssemblyLocation assemblyLocation)
    {
      lock (myLock)
      {
        // Returns a copy of the symbol list taken under the lock, so callers may enumerate it
        // while symbols are added or removed on the main thread.
        foreach (var info in myByNameMap.Values)
        {
          // The first assembly holding a file at this location wins, even if another assembly has
          // the same location.
          var file = info.FindFileByLocation(assemblyLocation);
          if (file is not null)
            return info.Symbols.ToList();
        }
      }
      
      // Also returned when the assembly exists but its symbol list is empty would not apply here;
      // this path means no assembly holds a file at that location.
      return Array.Empty<FileSystemPath>();
    }
    
    [CanBeNull]
    public IAssembly GetAssemblyForModule(Guid mvid)
    {
      myLocks.AssertMainThread();

      return GetAssemblyInfo(mvid)?.Assembly;
    }

    public void AddAssembly([NotNull] IAssembly assembly)
    {
      myLocks.AssertMainThread();

      // Missing assemblies are not recorded, so later lookups for them return null.
      if (assembly.IsMissing)
        return;
      lock (myLock)
      {
        // For an MVID that is already known, the existing entry is returned, together with its
        // files and symbols, and the new assembly object is not used.
        var info = myByMvidMap.GetOrCreateValue(assembly.Id.Mvid, () => new AssemblyInfo(assembly));

        myByMvidMap[info.Assembly.Id.Mvid] = info; // replace module assembly
        // Points the name at this entry, so a name registered by an earlier assembly now resolves
        // to this one.
        myByNameMap[info.AssemblyName] = info; // replace file location
      }
    }

    public void AddAssemblyFile(IAssembly assembly, IAssemblyFile assemblyFile)
    {
      myLocks.AssertMainThread();

      // Looked up outside the lock; this is consistent only because writers also run on the main
      // thread.
      var info = GetAssemblyInfo(assembly);
      if (info == null)
        return;

      lock (myLock)
      {
        info.AddFile(assemblyFile);
      }
    }

    public void RemoveAssemblyFile(IAssembly assembly, IAssemblyFile assemblyFile)
    {
      myLocks.AssertMainThread();

      var info = GetAssemblyInfo(assembly);
      if (info == null)
        return;

      lock (myLock)
      {
        info.RemoveFile(assemblyFile);
      }
    }

    public ICollection<FileSystemPath> AddSymbols(Guid mvid, [NotNull] FileSystemPath symbolsPath)
    {
      myLocks.AssertMainThread();

      var info = GetAssemblyInfo(mvid);
      if (info == null)
        return Array.Empty<FileSystemPath>();


      lock (myLock)
      {
        info.AddSymbols(symbolsPath);
      }

      // Returns the assembly's file paths rather than the symbol paths, so the caller can rescan
      // the pdb cache for that assembly; an empty array means the MVID was never added.
      return info.GetPaths();
    }

    public ICollection<FileSystemPath> RemoveSymbols(Guid mvid, [NotNull] FileSystemPath symbolsPath)
    {
      myLocks.AssertMainThread();

      var info = GetAssemblyInfo(mvid);
      if (info == null)
        return Array.Empty<FileSystemPath>();

      lock (myLock)
      {
        info.RemoveSymbols(symbolsPath);
      }

      return info.GetPaths();
    }

    [ThreadUnsafe]
    private AssemblyInfo GetAssemblyInfo([NotNull] IAssembly assembly) => myByMvidMap.TryGetValue(assembly.Id.Mvid);

    [ThreadUnsafe]
    private AssemblyInfo GetAssemblyInfo(Guid mvid) => myByMvidMap.TryGetValue(mvid);
  }
}
