/*
 * Answers two debugger requests, arriving over the rd protocol, about a project found by its name.
 * One request asks which PE platform the project's build targets and whether it runs on Core or
 * Full framework. The other asks which target framework the project has. The constructor binds
 * both handlers to the solution's debugger docker helper host on the tasks scheduler. Each handler
 * takes a read lock, looks up the project and reads MSBuild properties listed by the nested
 * request class. GetTargetFramework picks the framework whose properties are read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Threading;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Properties;
using JetBrains.Rd.Tasks;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.debuggerHelper;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;
namespace JetBrains.Rider.Backend.Features.Debugger
{
  [SolutionComponent]
  public class DebuggerDockerHelper
  {
    private readonly ILogger myLogger;
    private readonly ISolution mySolution;

    public DebuggerDockerHelper(SolutionModel solutionModel, ILogger logger, IThreading threading, ISolution solution)
    {
      myLogger = logger;
      mySolution = solution;

      var scheduler = threading.Tasks.Scheduler;

      var debuggerDockerHelperHost = solutionModel.GetCurrentSolution().GetDebuggerDockerHelperHost();
      debuggerDockerHelperHost.GetDotnetAssemblyInfo.Set(GetDotnetAssemblyInfo, scheduler);
      debuggerDockerHelperHost.GetTfm.Set(GetTfm, scheduler);
    }

    [CanBeNull]
    public DotnetAssemblyInfo GetDotnetAssemblyInfo(DotnetProjectProperties arg)
    {
      using var cookie = ReadLockCookie.Create();
      // SingleOrDefault throws when several projects share the name, unlike GetTfm, which warns
      // and takes the first. No match falls through to the ArgumentException.
      var project = mySolution.GetProjectsByName(arg.ProjectName).SingleOrDefault();
      if (project == null) throw new ArgumentException($"Can't find a project with ${arg.ProjectName} name");
      myLogger.Info($"Project found. Targets: ${CollectionUtil.AggregateString(project.TargetFrameworkIds, ", ")}");
      var targetFramework = GetTargetFramework(arg, project);
      var platform = project.GetRequestedProjectProperty(targetFramework, GetProjectInfoByNameRequest.Platform)?.ToLower();
      var prefer32BitString = project.GetRequestedProjectProperty(targetFramework, GetProjectInfoByNameRequest.Prefer32Bit);
      // A missing property counts as false, but any text other than true or false (ignoring case)
      // makes bool.Parse throw.
      var prefer32Bit = prefer32BitString != null && bool.Parse(prefer32BitString);
      // The platform was lowercased, so PlatformTarget AnyCPU with Prefer32bit true gives
      // AnyCpu32BitPreferred, and an unlisted value such as itanium throws.
      var platformPe = platform switch
      {
        "anycpu" => prefer32Bit
          ? AssemblyPEPlatform.AnyCpu32BitPreferred // "anycpu" + "prefer32bit" 
          : AssemblyPEPlatform.AnyCpu,              // just "anycpu"
        null => AssemblyPEPlatform.AnyCpu,          // if there is no any platform property then it is just AnyCpu
        "x64" => AssemblyPEPlatform.X64,
        "x86" => AssemblyPEPlatform.X86,
        "arm" => AssemblyPEPlatform.Arm,
        "arm64" => AssemblyPEPlatform.Arm64,
        _ => throw new NotSupportedException("It is an unknown PE platform")
      };
      // Only targets flagged as .NET Core or as .NET Framework are mapped, and any other target
      // framework throws.
      var result = new DotnetAssemblyInfo(
        platformPe,
        targetFramework switch { 
          { IsNetCoreApp: true } => FullFrameworkOrCoreClr.Core,
          { IsNetFramework: true } => FullFrameworkOrCoreClr.Full,
          _ => throw new NotSupportedException("Unexpected target framework")
        }
      );
      return result;
    }
    
    [CanBeNull]
    private TfmInfo GetTfm(DotnetProjectProperties projectProperties)
    {
      using var cookie = ReadLockCookie.Create();
      // Unlike GetDotnetAssemblyInfo, a missing project gives a null result and duplicate names
      // only log a warning, never an exception.
      var projects = mySolution.GetProjectsByName(projectProperties.ProjectName).ToList();
      if (projects.IsEmpty())
      {
        myLogger.Warn($"Can't find a project with ${projectProperties.ProjectName} name");
        return null;
      }
      if (projects.Count > 1) 
        myLogger.Warn($"Found more than one project by name ${projectProperties.ProjectName}");
      var project = projects.First();
      var targets = project.TargetFrameworkIds.ToList();
      if (targets.Count > 1) myLogger.Warn($"Found several tfm for project {project}");
      // Only the first target framework is reported, as its presentable string plus whether it is
      // .NET Core. A project with no targets yields null.
      return targets.Select(tfm => new TfmInfo(tfm.PresentableString, tfm.IsNetCoreApp)).FirstOrDefault();
    }

    /// <summary>
    /// Chooses the target framework whose properties GetDotnetAssemblyInfo reads, and every failure
    /// is an ArgumentException.
    /// </summary>
    private static TargetFrameworkId GetTargetFramework(DotnetProjectProperties arg, IProject project)
    {
      // Without a TargetName the project must have exactly one target, so a multi-targeting
      // project is rejected here.
      if (arg.TargetName == null)
      {
        if (project.TargetFrameworkIds.Count != 1)
          throw new ArgumentException($"{project.Name} has several targets. It is needed to specify TargetName");
        return project.TargetFrameworkIds.Single();
      }

      foreach (var targetFramework in project.TargetFrameworkIds)
      {
        var name = project.GetRequestedProjectProperty(targetFramework, GetProjectInfoByNameRequest.TargetFramework) ??
                   throw new ArgumentException($"Can't get \"{GetProjectInfoByNameRequest.TargetFramework}\" property");
        // Matching is ordinal against each target's TargetFramework property. TargetName net8.0
        // selects the target whose property is net8.0, while NET8.0 matches nothing and reaches
        // the throw below.
        if (name.Equals(arg.TargetName, StringComparison.Ordinal)) return targetFramework;
      }

      throw new ArgumentException($"Can't find {arg.TargetName} target");
    }
    
    /// <summary>
    /// Lists the MSBuild properties read through GetRequestedProjectProperty, and its constants are
    /// also the keys passed at each of those calls.
    /// </summary>
    [ShellComponent]
    private class GetProjectInfoByNameRequest : IProjectPropertiesRequest
    {
      public IEnumerable<string> RequestedProperties =>
        new List<string>
        {
          Platform,
          Prefer32Bit,
          TargetFramework
        };

      public const string Platform = "PlatformTarget";
      public const string Prefer32Bit = "Prefer32bit";
      public const string TargetFramework = "TargetFramework";
    }
  }
}
