/*
 * Customizes Add Reference for WiX projects. Only project sources and recent-location sources are
 * offered, and the web option is cleared. When an MSBuild session exists, chosen items are written
 * into the project file by WixVisitor. Assemblies become WixExtension items, projects become
 * ProjectReference items with fixed WiX metadata, and COM references throw.
 */
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.Diagnostics;
using JetBrains.IDE.AddReference;
using JetBrains.IDE.AddReference.Executor;
using JetBrains.IDE.AddReference.Items;
using JetBrains.IDE.AddReference.Sources;
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.Platform.MsBuildHost.ProjectModel;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ProjectModel.WixProjects
{
  [ShellComponent]
  public class WixAddReferenceExtension : AddReferenceExtension
  {
    public override bool IsApplicable(IProject project)
    {
      return project.IsWixProject();
    }

    public override AddReferenceItemVisitor CreateCustomCommitter(IProject project, MsBuildProjectModelSession session)
    {
      // Without a session nothing can be written through MsBuildProjectModelOperations, so the
      // base committer is returned instead.
      if (session == null)
        return base.CreateCustomCommitter(project, session);
      return new WixVisitor(project, session);
    }

    private class WixVisitor : AddReferenceItemVisitor
    {
      private readonly IProject myProject;
      private readonly MsBuildProjectModelSession mySession;

      public WixVisitor(IProject project, MsBuildProjectModelSession session)
      {
        myProject = project;
        mySession = session;
      }

      public override void VoidVisit(AddAssemblyReference addAssemblyReference)
      {
        // NotNull asserts that the project mark exists, because the new item is added to that
        // mark.
        var itemMark = myProject.GetProjectMark().NotNull();
        var shortName    = addAssemblyReference.Path.NameWithoutExtension;
        // HintPath is the assembly path made relative to myProject.Location, and Name is the file
        // name without its extension. For example, Foo.dll gives the name Foo.
        var relativePath = addAssemblyReference.Path.TryMakeRelativeTo(myProject.Location).FullPath;
        var listItemMetadata = new List<RdItemMetadata>
        {
          new RdItemMetadata("HintPath", relativePath, false),
          new RdItemMetadata("Name", shortName, false)
        };

        // The item's include value is the short name, not the path. WixProjectReferencesBuilder
        // later reads the path back from the HintPath metadata.
        MsBuildProjectModelOperations.AddItem(mySession, itemMark, "WixExtension", shortName, listItemMetadata);
      }

      public override void VoidVisit(AddProjectReference addProjectReference)
      {
        var mark = myProject.GetProjectMark().NotNull();
        var name = addProjectReference.Project.Name;
        var relativePath = addProjectReference.Project.ProjectFileLocation.TryMakeRelativeTo(myProject.Location).FullPath;
        // The GUID is formatted with curly braces and upper-case letters, and is then lower-cased,
        // so it is stored in braced lower-case form.
        var projectGuid = addProjectReference.Project.Guid.ToUpperCurlyString().ToLower();
        var listItemMetadata = new List<RdItemMetadata>
        {
          new RdItemMetadata("Name", name, false),
          new RdItemMetadata("Project", projectGuid, false),
          new RdItemMetadata("Private", "True", false),
          new RdItemMetadata("DoNotHarvest", "True", false),
          new RdItemMetadata("RefProjectOutputGroups", "Binaries;Content;Satellites", false),
          new RdItemMetadata("RefTargetDir", "INSTALLFOLDER", false)
        };

        // Unlike an assembly reference, a project reference uses the relative project file path as
        // its include value.
        MsBuildProjectModelOperations.AddItem(mySession, mark, "ProjectReference", relativePath, listItemMetadata);
      }

      public override void VoidVisit(AddComReference addComReference)
      {
        throw new System.NotSupportedException();
      }
    }

    public override AddReferenceItemModificators PatchModificators(AddReferenceItemModificators modificators)
    {
      // Clears only the addWeb flag and keeps every other modificator bit as passed in.
      return modificators & ~AddReferenceItemModificators.addWeb;
    }

    public override bool IsSupportedSource(IAddReferenceSource referenceSource)
    {
      // Returns true for AddReferenceToProjects and AddReferencesFromRecentLocations, and false
      // for any other source.
      if (!(referenceSource is AddReferenceToProjects))
        return referenceSource is AddReferencesFromRecentLocations;
      return true;
    }
  }
}
