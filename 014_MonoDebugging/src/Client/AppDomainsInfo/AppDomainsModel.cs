using System;
using System.Collections.Generic;
using Debugger.Common.ManagedSymbols;
using Debugger.Common.PathResolution;
using JetBrains.Annotations;
using Microsoft.CodeAnalysis;

namespace Mono.Debugging.Client.AppDomainsInfo
{
  /// <summary>The app domains of the debuggee (one in .NET Core), and what is loaded into them.</summary>
  public interface IAppDomainsManager
  {
    /// <summary>The modules of all app domains.</summary>
    [NotNull] IEnumerable<IModuleInfo> GetAllModules();

    /// <summary>The app domain of the id; null when the debuggee has none such (any more).</summary>
    [CanBeNull] IAppDomainInfo GetAppDomainInfoById(ulong appDomainId);
  }

  /// <summary>The app domains of a runtime whose modules are of the given type.</summary>
  public interface IAppDomainsManager<TModule> : IAppDomainsManager
  {
    /// <summary>The documents the symbols of the loaded modules know by the URL, each with its module.</summary>
    [NotNull] IEnumerable<Tuple<IManagedSymbolDocument, IModuleInfo<TModule>>> GetSymbolDocumentsWithModules([NotNull] ISymbolUrl symbolUrl);

    /// <summary>The documents the symbols of the loaded modules have at the user's path, each with its module.</summary>
    [NotNull] IEnumerable<Tuple<IManagedSymbolDocument, IModuleInfo<TModule>>> GetSymbolDocumentsWithModules([NotNull] IUserDebugPath userPath);
  }

  /// <summary>The app domains of a runtime, by its own app domain, assembly and module objects.</summary>
  public interface IAppDomainsManager<TAppDomain, TAssembly, TModule> : IAppDomainsManager<TModule>
  {
    [NotNull] IEnumerable<IAppDomainInfo<TAppDomain, TAssembly, TModule>> GetAllAppDomains();

    [CanBeNull] IAppDomainInfo<TAppDomain, TAssembly, TModule> TryGetAppDomainInfo([NotNull] TAppDomain appDomain);
  }

  /// <summary>An app domain of the debuggee.</summary>
  public interface IAppDomainInfo
  {
    ulong Id { get; }

    /// <summary>The modules of all assemblies loaded into the domain.</summary>
    [NotNull] IEnumerable<IModuleInfo> Modules { get; }
  }

  public interface IAppDomainInfo<TAppDomain, TAssembly, TModule> : IAppDomainInfo
  {
    [NotNull] TAppDomain AppDomain { get; }

    [NotNull] IEnumerable<IAssemblyInfo<TAssembly, TModule>> GetAllAssemblies();

    /// <summary>The domain's core library module; null until it is loaded.</summary>
    [CanBeNull] IModuleInfo<TModule> CorLib { get; }
  }

  /// <summary>An assembly loaded into an app domain.</summary>
  public interface IAssemblyInfo<TAssembly, TModule>
  {
    [NotNull] TAssembly Assembly { get; }

    [NotNull] IEnumerable<IModuleInfo<TModule>> GetAllModules();

    /// <summary>The assembly as the C# compiler references it when expressions are compiled in the domain; null when its metadata could not be read.</summary>
    [CanBeNull] MetadataReferenceForRoslyn MetadataReferenceForRoslyn { get; }
  }

  /// <summary>A module of the debuggee, with the runtime's own module object.</summary>
  public interface IModuleInfo<TModule> : IModuleInfo
  {
    [NotNull] TModule Module { get; }
  }

  /// <summary>A loaded assembly as the C# compiler references it.</summary>
  public sealed record MetadataReferenceForRoslyn([NotNull] MetadataReference Reference);
}
