/*
 * Collects PDB paths from provider callbacks that other code registers for a lifetime, as a
 * shell-level symbols provider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Progress;
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;
using JetBrains.Metadata.Debug.Pdb;
using JetBrains.Metadata.Reader.API;
using JetBrains.Symbols.Providers;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Debugger;

[ShellComponent]
public class RiderDebuggerUserSymbolsProvider : ISymbolsProvider
{
  private readonly IShellLocks myLocks;

  public RiderDebuggerUserSymbolsProvider(IShellLocks locks)
  {
    myLocks = locks;
  }

  /// <summary>
  /// The list only has items added or removed on the main thread, as SetSymbolsProvider asserts.
  /// Readers in GetPdbFiles may run on other threads.
  /// </summary>
  private volatile List<Func<IAssemblyLocation, ICollection<FileSystemPath>>> myProviders = new();

  public int Priority => -1;

  public void SetSymbolsProvider([NotNull] Func<IAssemblyLocation, ICollection<FileSystemPath>> provider,
    Lifetime lifetime)
  {
    myLocks.AssertMainThread();
    // The lifetime-aware Add removes the provider again when that lifetime terminates.
    myProviders.Add(lifetime, provider);
  }

  public ICollection<FileSystemPath> GetPdbFiles(IDebugAssemblyInfo assemblyInfo)
  {
    var assemblyLocation = assemblyInfo.AssemblyFile.ToAssemblyLocation();

    // All providers' results are joined in registration order. Duplicates are kept, and an
    // assembly no provider knows gives an empty list.
    return myProviders.SelectMany(provider => provider(assemblyLocation))
      .ToList();
  }

  /// <summary>
  /// No download is attempted. A progress total is opened with empty text, and the result is always
  /// false.
  /// </summary>
  public bool DownloadPdbFile(IDebugAssemblyInfo assemblyInfo, IProgressIndicator progress)
  {
    using var totalCookie = progress.Total(String.Empty);
    return false;
  }
}
