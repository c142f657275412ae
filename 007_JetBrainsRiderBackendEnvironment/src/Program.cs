/*
 * A console entry point that can first launch a debugger, then passes the /Path:: argument to the
 * environment analyzer to write XML there.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Rider.Backend.Features.EnvironmentAnalysis;

namespace JetBrains.Rider.Backend.EnvironmentAnalyzer
{
  public static class Program
  {
    public static void Main([NotNull] string[] args)
    {
      if (args.Any(x => x.Equals("/AttachDebugger::True", StringComparison.OrdinalIgnoreCase)))
        System.Diagnostics.Debugger.Launch();

      // Single throws unless exactly one argument has the /Path:: prefix, matched ignoring case.
      // Removing the prefix's length leaves the value after it.
      var path = args.Single(x => x.StartsWith("/Path::", StringComparison.OrdinalIgnoreCase)).Remove(0, "/Path::".Length);
      Console.WriteLine("Path: " + path);
            
      Features.EnvironmentAnalysis.EnvironmentAnalyzer.WriteEnvironmentToXml(path);
    }
  }
}
