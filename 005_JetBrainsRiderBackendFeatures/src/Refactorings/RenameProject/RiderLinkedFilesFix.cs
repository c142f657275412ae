/*
 * Keeps linked files' build settings when a renamed project's files are re-added. The constructor
 * asks the solution host to describe each entry in the inherited LinkedFiles and stores the result
 * in a map keyed by the original file. AddProjectFile then reads that map: a file with a stored
 * descriptor is recreated with its build action and metadata, and any other file goes through the
 * base behaviour.
 */
using System.Collections.Generic;
using JetBrains.DocumentManagers.Transactions;
using JetBrains.DocumentManagers.Transactions.ProjectHostActions;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost;
using JetBrains.Refactorings.Utils;
using JetBrains.MelbeTra.Refactorings.RenameProject;
using JetBrains.MelbeTra.Refactorings.RenameProject.Impl;
using JetBrains.Util;
using JetBrains.Util.Dotnet.MSBuild;

namespace JetBrains.Rider.Backend.Features.Refactorings.RenameProject
{
  public class RiderLinkedFilesFix : LinkedFilesFix
  {
    /// <summary>
    /// Written only in the constructor and read only in AddProjectFile, so it holds descriptors
    /// captured when the fix was created.
    /// </summary>
    private readonly Dictionary<IProjectFile, IProjectHostItemDescriptor> myFilesMapping =
      new Dictionary<IProjectFile, IProjectHostItemDescriptor>();

    public RiderLinkedFilesFix(RenameProjectDataModel model) : base(model)
    {
      var sln = model.Solution.ProjectsHostContainer().GetComponent<ISolutionHost>();
      foreach (var linkedFile in LinkedFiles)
      {
        // The host callback supplies the host, the project mark and the item, which together
        // produce the descriptor.
        sln.ExecuteHost(linkedFile, (host, projectMark, item) =>
        {
          var descriptor = host.Describe(projectMark, item);
          
          // Dictionary.Add throws on a repeated key, so each linked file has to appear in
          // LinkedFiles only once.
          myFilesMapping.Add(linkedFile, descriptor);
        });
      }
    }

    protected override void AddProjectFile(IProjectModelTransactionCookie cookie, IProjectFolder parent,
      IProjectItem matchingFile, IProjectFile originalFile)
    {
      var descriptor = myFilesMapping.GetValueSafe(originalFile);
      // Files with no recorded descriptor fall back to the inherited way of adding a file.
      if (descriptor == null)
      {
        base.AddProjectFile(cookie, parent, matchingFile, originalFile);
        return;
      }

      var parameters = new FileCreationParameters(descriptor.BuildAction, descriptor.Metadata);
      // The new file goes to the matching item's location but takes the original's build action
      // and metadata, then copies its properties too.
      cookie.AddFile(parent, matchingFile.Location, parameters).UpdatePropertiesFrom(originalFile.Properties);
    }
  }
}
