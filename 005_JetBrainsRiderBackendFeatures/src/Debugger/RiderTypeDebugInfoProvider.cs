/*
 * Produces external-source debug data for the debugger from either a document path or an assembly
 * mvid plus a metadata token. For the token path, a task on the main guarded thread finds the
 * session's assembly and waits for PSI caches under a read lock. A continuation on the guarded
 * main-thread scheduler then loads the assembly's metadata from its physical file. That
 * continuation maps the token up to its outermost type, finds the compiled element, and asks the
 * external sources service for data from the providers chosen by symbols type. Each missing piece
 * produces a null result rather than an exception.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Debugger.Common;
using JetBrains.Annotations;
using JetBrains.Application.I18n;
using JetBrains.Application.Threading;
using JetBrains.Application.Threading.Tasks;
using JetBrains.Application.UI.Progress;
using JetBrains.Debugger.Host;
using JetBrains.Lifetimes;
using JetBrains.Metadata.Access;
using JetBrains.Metadata.Debug;
using JetBrains.Metadata.Reader.API;
using JetBrains.Metadata.Utils;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Model2.Assemblies.Interfaces;
using JetBrains.MelbeTra.Feature.Services.ExternalSource;
using JetBrains.MelbeTra.Feature.Services.ExternalSources.Core;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Caches;
using JetBrains.MelbeTra.Psi.Modules;
using JetBrains.Rider.Backend.Features.Debugger.Sessions;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.Debugger
{
  [SolutionComponent]
  public class RiderTypeDebugInfoProvider : ITypeDebugInfoProviderOnHost<ExtendedDebugData>
  {
    /// <summary>
    /// Passed as the caller identity when waiting for PSI caches.
    /// </summary>
    private const string Id = nameof(RiderTypeDebugInfoProvider);
    
    private static readonly ILogger ourLogger = Logger.GetLogger<RiderTypeDebugInfoProvider>();
    
    private readonly UITaskExecutor myUITaskExecutor;
    private readonly IShellLocks myLocks;
    private readonly IPsiCaches myPsiCaches;
    private readonly IPsiModules myPsiModules;
    private readonly RiderDebuggerSessionsManager myDebuggerSessionsManager;
    private readonly IExternalSourcesService myExternalSourcesService;
    private readonly Lifetime myLifetime;
    private readonly TypeDebugInfoProviders myDebugInfoProviders;

    public RiderTypeDebugInfoProvider(UITaskExecutor uiTaskExecutor, IShellLocks locks, IPsiCaches psiCaches,
      IPsiModules psiModules, RiderDebuggerSessionsManager debuggerSessionsManager,
      TypeDebugInfoProviders typeDebugInfoProviders, IExternalSourcesService externalSourcesService,
      Lifetime lifetime)
    {
      myUITaskExecutor = uiTaskExecutor;
      myLocks = locks;
      myPsiCaches = psiCaches;
      myPsiModules = psiModules;
      myDebuggerSessionsManager = debuggerSessionsManager;
      myExternalSourcesService = externalSourcesService;
      myLifetime = lifetime;
      myDebugInfoProviders = typeDebugInfoProviders;
    }
    
    /// <summary>
    /// Returns null when the symbols type is None, the path does not parse or does not name an
    /// existing file, or the service produces no data. Otherwise the data is wrapped as a result
    /// that is not rejected.
    /// </summary>
    public IDebugInfoResult<ExtendedDebugData> GetTypeDebugInfoAndMvidForDocument(string documentPath, ExternalSymbolsType symbolsType)
    {
      if (symbolsType == ExternalSymbolsType.None) return null;
      var path = FileSystemPath.TryParse(documentPath);
      if (!path.IsValidAndExistFile()) return null;
      var debugData = GetSourceDebugData(path, symbolsType);
      if (debugData == null) return null;
      return new DebugInfoResult(debugData);
    }

    public Task<IDebugInfoResult<ExtendedDebugData>> GetTypeDebugInfoAndMvidForTokenAsync(long sessionId, Guid mvid, uint token,
      ExternalSymbolsType symbolsType)
    {
      // Early exits return an already completed task whose result is null, so callers always
      // receive a task.
      if (symbolsType == ExternalSymbolsType.None) return Null;
      var metadataToken = new MetadataToken(token);
      if (metadataToken.IsNil) return Null;
      return WithAssemblyCookieAndMetadataAssembly(sessionId, mvid,
        (assembly, metadataAssembly) => GetTypeDebugInfoAndMvidFromDecompiler(assembly, metadataAssembly, metadataToken, symbolsType, mvid));
    }
    
    /// <summary>
    /// The assembly is captured in a local that the first task writes and the continuation reads;
    /// ContinueWith orders the two steps. The result is default (null) when the session has no
    /// assembly for the mvid, when no file has a non-empty physical path, or when metadata fails to
    /// load. The callback f runs inside the loader's using block, so the loader is still open
    /// during the call and is disposed once f returns.
    /// </summary>
    private Task<T> WithAssemblyCookieAndMetadataAssembly<T>(long sessionId, Guid mvid, Func<IAssembly, IMetadataAssembly, T> f) where T : class
    {
      IAssembly assembly = null;
      return myLocks.Tasks.StartNew(myLifetime, Scheduling.MainGuard, () =>
        {
          assembly = myDebuggerSessionsManager.GetAssemblyForModule(sessionId, mvid);
          using (myLocks.UsingReadLock())
          {
            // Caches are awaited in this first task, so the continuation queries PSI modules only
            // after the wait has finished.
            myPsiCaches.WaitForCaches(Id.TODO());
          }
        })
        .ContinueWith(t =>
        {
          if (assembly == null) return default;
          // Takes the first file of the assembly that has a non-empty physical path.
          var path = assembly.GetFiles().Select(x => x.Location.AssemblyPhysicalPath).FirstOrDefault(x => !x.IsNullOrEmpty());
          if (path == null) return default;
          using (var loader = new MetadataLoader(Array.Empty<VirtualFileSystemPath>()))
            return loader.TryLoadFrom(path, _ => false, true) is { } metadataAssembly ? f(assembly, metadataAssembly) : default;
        }, myLocks.Tasks.GuardedMainThreadScheduler);
    }

    /// <summary>
    /// Each failure step logs at Verbose level and returns null, so the caller cannot tell which
    /// lookup failed.
    /// </summary>
    private IDebugInfoResult<ExtendedDebugData> GetTypeDebugInfoAndMvidFromDecompiler(IAssembly assembly,
      IMetadataAssembly metadataAssembly, MetadataToken metadataToken, ExternalSymbolsType symbolsType, Guid mvid)
    {
      if (!(myPsiModules.GetPrimaryPsiModule(assembly, assembly.TargetFrameworkId) is IAssemblyPsiModule psiModule))
      {
        ourLogger.Verbose($"Could not get debug info for the assembly: {mvid}, token: {metadataToken}. Cannot get {nameof(IAssemblyPsiModule)}");
        return null;
      }

      // The lookup uses the top-level type token rather than the original one, so methods and
      // nested types resolve through their outermost containing type.
      var compiledElement = JetBrains.MelbeTra.ExternalSources.Navigation.Goto.MetadataTokenUtils.GetCompiledElementByToken(GetTopLevelTypeToken(metadataToken, metadataAssembly), psiModule, metadataAssembly);
      if (compiledElement == null)
      {
        ourLogger.Verbose($"Could not get debug info for the assembly: {mvid}, token: {metadataToken} Cannot find the {nameof(compiledElement)}");
        return null;
      } 

      var typeDebugData = GetTypeDebugData(compiledElement, symbolsType);
      if (typeDebugData == null)
      {
        ourLogger.Verbose($"Could not get debug info for the assembly: {mvid}, token: {metadataToken}. DebugData is null");
        return null;
      }

      // A method token that is absent from the generated data is logged as an error, but the data
      // is still returned.
      if (metadataToken.IsMethodDef && typeDebugData.DebugData.TryGetMethod(metadataToken) == null)
      {
        ourLogger.Error($"Generated DebugData for the assembly: {mvid} doesn't contain method for the token: {metadataToken}");
      }

      return new DebugInfoResult(typeDebugData);
    }

      /// <summary>
      /// Rejected defaults to false, and each construction in this class passes only the data.
      /// </summary>
      private class DebugInfoResult : IDebugInfoResult<ExtendedDebugData>
      {
        public DebugInfoResult(ExtendedDebugData data, bool rejected = false)
        {
          Result = data;
          Rejected = rejected;
        }
            
        public ExtendedDebugData Result { get; }
        public bool Rejected { get; }
      }

      /// <summary>
      /// A method token is first replaced by its declaring type, and a type token is then walked
      /// outward to its outermost enclosing type. For nested type C inside B inside A, the loop
      /// visits C, then B, then A, and stops when A's enclosing type is nil, so it returns A.
      /// Tokens of other kinds are returned unchanged.
      /// </summary>
      private static MetadataToken GetTopLevelTypeToken(MetadataToken token, IMetadataAssembly assembly)
      {
        if (token.IsMethodDef)
        {
          token = assembly.MetadataAccess.GetMethodProperties(token).DeclaringType;
        }

        if (token.IsTypeDef)
        {
          for (var enclosingType = token; !enclosingType.IsNil; enclosingType = assembly.MetadataAccess.GetEnclosingType(enclosingType))
          {
            token = enclosingType;
          }
        }

        return token;
      }

      private ExtendedDebugData GetTypeDebugData(ICompiledElement compiledElement, ExternalSymbolsType symbolsType)
      {
        var providers = myDebugInfoProviders.GetProviders(symbolsType);
        // The free-threaded UI task executor is passed to the service together with the providers
        // for this symbols type.
        return myExternalSourcesService.GetTypeDebugData(compiledElement, myUITaskExecutor.FreeThreaded, providers);
      }

      private ExtendedDebugData GetSourceDebugData(FileSystemPath documentPath, ExternalSymbolsType symbolsType)
      {
        var providers = myDebugInfoProviders.GetProviders(symbolsType);
        return myExternalSourcesService.GetSourceDebugData(documentPath, providers);
      }

      /// <summary>
      /// Each access creates a new completed task whose result is null.
      /// </summary>
      private static Task<IDebugInfoResult<ExtendedDebugData>> Null => Task.FromResult<IDebugInfoResult<ExtendedDebugData>>(null);
    }
}
