/*
 * Loads the SSDT tool assemblies from the configured paths and reports the outcome as an
 * SsdtLoadingResult. Load memoizes its first result, success or failure, so later calls return it
 * without retrying. Loading runs in a fixed order: the main assemblies are loaded into the static
 * properties, then an AssemblyResolve handler is hooked so their dependencies are found in the
 * same paths. After that, extensions are registered, and finally the version and supported schema
 * provider names are gathered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using JetBrains.Annotations;
using JetBrains.Util;
using JetBrains.Diagnostics;
using JetBrains.Util.Logging;
using JetBrains.Util.Special;
using Microsoft.Data.Tools.Schema.Extensibility;
using Rider.SqlProj.Shared;
using Rider.SqlProj.Worker.Extensions;
using Rider.SqlProj.Worker.Resources;

namespace Rider.SqlProj.Worker.Startup.ToolsLoading
{
  internal static class SsdtLoader
  {
    private static readonly ILog ourLogger = Logger.GetLogger(typeof(SsdtLoader));

    /// <summary>
    /// Set by the first Load call and not reset afterwards.
    /// </summary>
    private static SsdtLoadingResult ourLoadingResult;
    
    [NotNull]
    public static Assembly SchemaDll { get; private set; }

    [NotNull]
    public static Assembly UtilitiesDll { get; private set; }

    [CanBeNull]
    public static Assembly UtilitiesSqlDll { get; private set; }

    [CanBeNull]
    public static Assembly TasksSqlDll { get; private set; }
    
    [CanBeNull]
    public static Assembly MicrosoftDataSqlClient { get; private set; }
    
    public static SsdtLoadingResult Load(SqlProjWorkerOptions workerOptions)
    {
      if (ourLoadingResult != null)
        return ourLoadingResult;
      
      ourLogger.Info($"Trying to load SSDT: Path = {workerOptions.SsdtPaths.QuoteListIfNeeded()}");

      try
      {
        ourLoadingResult = DoLoadTools(workerOptions);
        ourLogger.Info($"SSDT with version = {ourLoadingResult.ToolsInfo.ToolsVersion} were loaded");
        return ourLoadingResult;
      }
      catch (Exception e)
      {
        // Any exception during loading becomes a failure result with a localized message, and the
        // exception itself goes only to the log. This includes a missing Schema assembly, which
        // surfaces when its version is read.
        ourLoadingResult = SsdtLoadingResult.Failure(Strings.SqlProj_SsdtLoadingFailed);
        ourLogger.Error("Error during SSDT loading: {0}", e);
        return ourLoadingResult;
      }
    }

    private static SsdtLoadingResult DoLoadTools(SqlProjWorkerOptions workerOptions)
    {
      LoadAssemblies(workerOptions.SsdtPaths);

      ListenToResolve(workerOptions.SsdtPaths);

      RegisterExtensions();

      return SsdtLoadingResult.Success(GetLoadedVersion(), GetSupportedVersions());
    }

    private static void RegisterExtensions()
    {
      ExtensionsLoader.LoadExtensions();
    }

    private static List<string> GetSupportedVersions()
    {
      // Supported providers are the full type names of every non-abstract database schema provider
      // type known to the extension manager. Extensions must therefore already be registered when
      // this runs.
      return ExtensionManager.AllDatabaseSchemaProviderTypes.Where(x => !x.IsAbstract).Select(x => x.FullName).ToList();
    }

    private static void ListenToResolve(IReadOnlyList<FileSystemPath> ssdtPaths)
    {
      // The handler stays attached for the process lifetime and fires only for assemblies the
      // runtime cannot locate on its own.
      AppDomain.CurrentDomain.AssemblyResolve += (sender, args) => { return Resolve(ssdtPaths, sender, args); };
    }

    private static void LoadAssemblies(IReadOnlyList<FileSystemPath> ssdtPaths)
    {
      SchemaDll = AssemblyLoader.LoadAssembly(ssdtPaths, "Microsoft.Data.Tools.Schema.Sql.dll");
      UtilitiesDll = AssemblyLoader.LoadAssembly(ssdtPaths, "Microsoft.Data.Tools.Utilities.dll");
      TasksSqlDll = AssemblyLoader.LoadAssembly(ssdtPaths, "Microsoft.Data.Tools.Schema.Tasks.Sql.dll");
      UtilitiesSqlDll = AssemblyLoader.LoadAssembly(ssdtPaths, "Microsoft.Data.Tools.Schema.Utilities.Sql.dll");
      MicrosoftDataSqlClient = AssemblyLoader.LoadAssembly(ssdtPaths, "Microsoft.Data.SqlClient.dll");
    }

    private static string GetLoadedVersion()
    {
      return SchemaDll.GetName().Version.ToString();
    }

    private static Assembly Resolve(IEnumerable<FileSystemPath> ssdtPaths, object sender, ResolveEventArgs eventArgs)
    {
      var assemblyName = eventArgs.Name;
      return AssemblyLoader.LoadAssembly(ssdtPaths, assemblyName);
    }
  }
}
