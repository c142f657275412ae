/*
 * Builds a WiX project's reference list from its MSBuild items. Each ProjectReference item becomes
 * a search-based project-to-project descriptor, and each WixExtension item becomes an assembly
 * reference descriptor whose path comes from its HintPath metadata. Every descriptor is paired
 * with properties read from its item and tied to the single part's target framework. The builder
 * applies only to wixproj project marks. Extension items whose hint path cannot be read or parsed
 * are logged and skipped.
 */
using System;
using System.Collections.Generic;
using JetBrains.Application.Infra;
using JetBrains.Application.Parts;
using JetBrains.Diagnostics;
using JetBrains.Metadata.Utils;
using JetBrains.Platform.MsBuildHost.ProjectModel;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.Diagnostic;
using JetBrains.ProjectModel.ProjectsHost.MsBuild;
using JetBrains.ProjectModel.ProjectsHost.MsBuild.Extensions;
using JetBrains.ProjectModel.ProjectsHost.MsBuild.Internal;
using JetBrains.ProjectModel.ProjectsHost.Utils;
using JetBrains.ProjectModel.Properties;
using JetBrains.ProjectModel.Resolver;
using JetBrains.ProjectModel.Update;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;
using JetBrains.Util.Reflection;

namespace JetBrains.Rider.Backend.Features.ProjectModel.WixProjects
{
  [ProjectsHostComponent]
  public class WixProjectReferencesBuilder : IMsBuildProjectReferencesBuilder
  {
    private readonly ILogger myLogger;
    private readonly AssemblyInfoDatabase myAssemblyInfoDatabase;

    public WixProjectReferencesBuilder(ILogger logger, AssemblyInfoDatabase assemblyInfoDatabase)
    {
      myLogger = logger;
      myAssemblyInfoDatabase = assemblyInfoDatabase;
    }

    public bool IsApplicable(IProjectMark projectMark, IProjectProperties projectProperties)
    {
      return projectMark.IsWixProject();
    }

    public IProjectReferencesDescriptor BuildProjectReferences(IProjectMark projectMark, IProjectProperties projectProperties,
      MsBuildProject msBuildProject, Action<ProjectLoadDiagnostic> onProjectLoadDiagnostic)
    {
      // When SingleItem yields null, no descriptor is built at all.
      var msBuildProjectPart = msBuildProject.Parts.SingleItem();
      if (msBuildProjectPart == null)
        return null;

      var list = new List<Pair<IProjectReferenceDescriptor, IProjectReferenceProperties>>();
      var projectLocationDirectory = projectMark.Location.Directory;
      // Project references are collected before extensions, so in the resulting list they come
      // first, each group in item order.
      foreach (var projectReferenceItem in msBuildProjectPart.GetItems("ProjectReference"))
      {
        var origin = new MsBuildProjectReferenceOrigin(projectReferenceItem);
        var properties = ProjectReferencesBuilder.GetProperties(projectReferenceItem, false, origin);
        var projectToProjectReferenceBySearchDescriptor =
          new ProjectToProjectReferenceBySearchDescriptor(msBuildProjectPart.TargetFramework,
            ProjectReferencePropertiesUtils.ToProjectSearchDescriptor(projectReferenceItem, projectLocationDirectory, projectMark.Location, myLogger));
        var pair = Pair.Of<IProjectReferenceDescriptor, IProjectReferenceProperties>(projectToProjectReferenceBySearchDescriptor, properties);
        list.Add(pair);
      }
      foreach (var wixExtensionItem in msBuildProjectPart.GetItems("WixExtension"))
      {
        VirtualFileSystemPath path;
        try
        {
          var metadataValue = wixExtensionItem.GetMetadataValue("HintPath");
          // A single leading backslash is stripped so the path resolves against the project
          // directory, while a double-backslash prefix is kept. For example, \lib\Ext.dll becomes
          // lib\Ext.dll, and \\host\share\Ext.dll is left unchanged.
          if (metadataValue.StartsWith(@"\") && !metadataValue.StartsWith(@"\\"))
            metadataValue = metadataValue.Substring(1);
          path = VirtualFileSystemPath.ParseRelativelyTo(metadataValue, projectLocationDirectory);

        }
        catch (Exception ex)
        {
          // The exception is logged without being rethrown, and only this item is dropped, so the
          // remaining extensions are still processed.
          myLogger.LogExceptionSilently(ex);
          continue;
        }

        var origin = new MsBuildProjectReferenceOrigin(wixExtensionItem);
        var properties = ProjectReferencesBuilder.GetProperties(wixExtensionItem, false, origin);
        // The assembly identity comes from the assembly info database. When that gives null, a
        // name is built from the file name alone, so Ext.dll gives Ext, and the two other
        // arguments are null.
        var assemblyNameInfo = AssemblyNameUtil.GetAssemblyNameInfo(path, myAssemblyInfoDatabase);
        if (assemblyNameInfo == null)
          assemblyNameInfo = AssemblyNameInfoFactory.Create(path.NameWithoutExtension, null, null);
        var projectToAssemblyStrongNameDescriptor =
          new ProjectToAssemblyReferenceDescriptor(msBuildProjectPart.TargetFramework, assemblyNameInfo, path);
        var pair = Pair.Of<IProjectReferenceDescriptor, IProjectReferenceProperties>(projectToAssemblyStrongNameDescriptor, properties);
        list.Add(pair);
      }
      return new ProjectReferencesDescriptor(list);
    }
  }
}
