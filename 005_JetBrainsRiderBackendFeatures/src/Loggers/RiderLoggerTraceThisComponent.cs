/*
 * Toggles TRACE logging for the type or namespace under the caret by editing the backend-log.xml
 * file in the Rider/bin folder beside the solution file. Execute builds a dotted category from the
 * declared elements around the caret, loads the XML log configuration, adds, removes or raises
 * that category's logger, and stores the file again.
 */
using System.Linq;
using System.Text;
using JetBrains.Application.DataContext;
using JetBrains.Diagnostics;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Features.Environment.CopyFqn;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.Loggers;

[SolutionComponent]
public class RiderLoggerTraceThisComponent
{
  private readonly ILogger myLogger;
  private readonly ISolution mySolution;
  private readonly ContainingDeclarationFqnProvider myFqnProvider;

  public RiderLoggerTraceThisComponent(
    ILogger logger,
    ISolution solution,
    ContainingDeclarationFqnProvider fqnProvider)
  {
    myLogger = logger;
    mySolution = solution;
    myFqnProvider = fqnProvider;
  }

  public bool IsAvailable(IDataContext context)
  {
    return myFqnProvider.IsApplicable(context);
  }

  public void Execute(IDataContext context)
  {
    // Elements are ordered from innermost to outermost, which the two loops below rely on.
    var declaredElementsFromInnerToOuter = myFqnProvider.GetParentElements(myFqnProvider.GetDeclaredElements(context));
    if (declaredElementsFromInnerToOuter.Count == 0)
    {
      myLogger.Verbose("No declared elements under caret. Uses this action on class declarations and namespaces");
      return;
    }

    // Finds the innermost type or namespace; for [method M, class C, namespace N] the loop stops
    // at index 1. If none is found, startIndex equals Count and the category stays empty.
    var startIndex = 0;
    // Skip entities like a method, a local variable, etc.
    for (; startIndex < declaredElementsFromInnerToOuter.Count; startIndex++)
    {
      if (declaredElementsFromInnerToOuter[startIndex] is ITypeElement || declaredElementsFromInnerToOuter[startIndex] is INamespace)
        break;
    }

    var traceCategory = new StringBuilder();
    // Walks from outermost down to startIndex, so the example gives the presented names of N then
    // C joined as "N.C".
    for (var i = declaredElementsFromInnerToOuter.Count - 1; i >= startIndex; i--)
    {
      var presentName = ContainingDeclarationFqnProvider.PresentQualified(declaredElementsFromInnerToOuter[i]);
      if (!traceCategory.IsEmpty())
        traceCategory.Append(".");
      traceCategory.Append(presentName);
    }

    var category = traceCategory.ToString();

    var solutionFile = mySolution.SolutionFile;
    if (solutionFile == null)
    {
      myLogger.Verbose("No solution file found.");
      return;
    }

    // Without this file nothing is written, because the configuration is edited, not created.
    var riderLogPath = solutionFile.Location.Directory.Combine("Rider").Combine("bin")
      .Combine("backend-log.xml");
    if (!riderLogPath.ExistsFile)
    {
      myLogger.Verbose("No log configuration file found at: {0}", riderLogPath.FullPath);
      return;
    }

    var logConfigModelA = LogSerializer.LoadFromXml(riderLogPath.ToNativeFileSystemPath());
    var loggerModel = logConfigModelA.Loggers.FirstOrDefault(x => x.Category == category);
    
    XmlLogConfigModel logConfigModelB;
    // Repeated runs toggle: a missing category is added at TRACE, a TRACE category is removed, and
    // any other level is raised to TRACE.
    if (loggerModel == null)
    {
      myLogger.Verbose("Add trace category '{0}'", category);
      var newLogger = new XmlLoggerModel(category, LoggingLevel.TRACE);
      logConfigModelB = logConfigModelA.WithLoggers(
        logConfigModelA.Loggers.Concat(newLogger));
    }
    else if (loggerModel.Level == LoggingLevel.TRACE)
    {
      logConfigModelB = logConfigModelA.WithLoggers(
        logConfigModelA.Loggers.Except(loggerModel));
      myLogger.Verbose("Remove trace category '{0}'", category);
    }
    else
    {
      myLogger.Verbose("Update level for  category '{0}' from {1} to TRACE", category, loggerModel.Level);
      // Keeps the existing appenders and additivity so only the level changes.
      var newLogger = new XmlLoggerModel(category, LoggingLevel.TRACE, loggerModel.Appenders, loggerModel.Additivity);
      logConfigModelB = logConfigModelA.WithLoggers(
        logConfigModelA.Loggers.Select(x => x == loggerModel ? newLogger : x)
      );
    }
    
    // Writes back to the same path that was read.
    LogSerializer.StoreToXml(logConfigModelB, riderLogPath.ToNativeFileSystemPath());
  }
}
