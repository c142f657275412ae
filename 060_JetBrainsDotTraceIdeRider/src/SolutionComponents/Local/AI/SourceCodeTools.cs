/*
 * Fetches the source text of a profiled method for the AI. A call-tree node id is resolved through
 * the profile to its full name and assembly, and the FQN navigator turns these into a declared
 * element whose declaration texts are joined. Each request is reported on entry and exit. Failures
 * are logged and replaced by a fixed message, so the caller always receives a string.
 */
using System;
using System.Text;
using JetBrains.Annotations;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Threading;
using JetBrains.DotTrace.Sdk;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost;
using JetBrains.MelbeTra.Feature.Services.Navigation.FqnNavigation;
using JetBrains.MelbeTra.Psi;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Logging;
using JetBrains.Util.Reflection;
using FqnNavigator = JetBrains.MelbeTra.Feature.Services.Navigation.FqnNavigation.FqnNavigator;
using Element = JetBrains.MelbeTra.Feature.Services.Navigation.FqnNavigation.Element;
using ElementKind = JetBrains.MelbeTra.Feature.Services.Navigation.FqnNavigation.ElementKind;

namespace JetBrains.DotTrace.Ide.Rider.SolutionComponents.Local.AI
{
  public class SourceCodeTools
  {
    private readonly IProfile myProfile;
    private readonly ILogger myLogger = Logger.GetLogger<SourceCodeTools>();
    private readonly FqnNavigator myFqnNavigator;
    private readonly IShellLocks myThreading;
    private readonly IAiActivityReport myReporter;

    public SourceCodeTools([NotNull] IProfile profile, [NotNull] FqnNavigator fqnNavigator, [NotNull] IShellLocks threading, [NotNull] IAiActivityReport reporter)
    {
      myProfile = profile ?? throw new ArgumentNullException(nameof(profile));
      myFqnNavigator = fqnNavigator ?? throw new ArgumentNullException(nameof(fqnNavigator));
      myThreading = threading ?? throw new ArgumentNullException(nameof(threading));
      myReporter = reporter ?? throw new ArgumentNullException(nameof(reporter));
    }

    public string GetSourceCode(ulong nodeId)
    {
      string? sourceCode = null;
      try
      {
        // A failure here or in navigation is caught below and replaced by the error message.
        var treeNode = myProfile.GetNode(nodeId);
        myReporter.Report(ProfilerAiActivityType.Enter, "GetSourceCode " + treeNode.Fqn.FullName + ":" + nodeId + ")");
        var element = new Element(ElementKind.Method, treeNode.Fqn.FullName, treeNode.Fqn.AssemblyName);
        IDeclaredElement? declaredElement = myFqnNavigator.GetDeclaredElement(element);
        // This default answer is kept when no element is found or when its declarations produce no
        // text.
        sourceCode = "We didn't find the source code for this method. This could be because it's a method from a library for which we don't have debug symbols, or because an error occurred.";
        if (declaredElement != null)
        {
          StringBuilder sb = new StringBuilder();
          // Each declaration is read under its own shell read lock, and the texts of several
          // declarations are appended back to back with no separator.
          foreach (var typeDeclaration in declaredElement.GetDeclarations())
          {
            myThreading.ExecuteWithReadLock(() =>
            {
              sb.Append(typeDeclaration.GetText());
            });
          }

          if (sb.Length > 0)
          {
            sourceCode = sb.ToString();
          }
        }

      }
      catch (Exception e)
      {
        myLogger.LogException(e); // log and skip error
        sourceCode = "Error occured during obtaining source code, skip it and continue";
      }
      finally
      {
        // Exit is reported on every path, even when GetNode throws before Enter was reported, and
        // it carries the text that is returned.
        myReporter.Report(ProfilerAiActivityType.Exit, $"GetSourceCode result:{Environment.NewLine}{sourceCode}");
      }
      return sourceCode;
    }
  }
}
