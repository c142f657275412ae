/*
 * Maps web-reference nodes of the project model view to descriptors for the client. The
 * constructor registers one presenter per view type with the view host. The reference node shows
 * its folder's name and path, and the services folder shows a fixed caption. Item nodes get either
 * WCF metadata labels or the general project presenter's file and folder descriptors.
 */
using JetBrains.Diagnostics;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;
using JetBrains.RdBackend.Common.Features.ProjectModel.View.WebReferences;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.ProjectModel.View.WebReferences
{
  [SolutionComponent]
  public class WebReferencesPresenter
  {
    private readonly ProjectModelViewPresenter myPresenter;

    public WebReferencesPresenter
    (
      ProjectModelViewHost viewHost,
      ProjectModelViewPresenter presenter
    )
    {
      myPresenter = presenter;
      viewHost.Present<WebReferenceView>(PresentWebReferencesView);
      viewHost.Present<WebReferenceFolderView>(PresentWebReferencesFolderView);
      viewHost.Present<WebReferenceItemView>(PresentWebReferencesItemView);
    }

    private RdProjectModelItemDescriptor PresentWebReferencesView(WebReferenceView reference)
    {
      var caption = reference.ProjectFolder.Name;
      var location = new RdCustomLocation(reference.ProjectFolder.Location.FullPath);
      return new RdWebReferenceDescriptor(RdWebReferenceDescriptorType.WebReference, caption, location);
    }

    private RdProjectModelItemDescriptor PresentWebReferencesFolderView(WebReferenceFolderView folder)
    {
      // Every services folder gets the same "Services" caption and no location.
      return new RdDependencyFolderDescriptor(RdDependencyFolderDescriptorType.Folder, "Services", new RdNullLocation());
    }

    private RdProjectModelItemDescriptor PresentWebReferencesItemView(WebReferenceItemView item)
    {
      // Metadata is checked before metadata storage, so a file matching both is labelled
      // "(Metadata)". A file named x then shows as "x (Metadata)" with no location.
      if (item.ProjectItem is IProjectFile projectFile)
      {
        if (WebReferencesUtils.IsWcfMetadataElement(projectFile))
        {
          var caption = projectFile.Name + " (Metadata)";
          return new RdWebReferenceDescriptor(RdWebReferenceDescriptorType.WcfMetadataElement, caption,
            new RdNullLocation());
        }

        if (WebReferencesUtils.IsWcfMetadataStorageElement(projectFile))
        {
          var caption = projectFile.Name + " (MetadataStorage)";
          return new RdWebReferenceDescriptor(RdWebReferenceDescriptorType.WcfMetadataStorageElement, caption,
            new RdNullLocation());
        }

        // Other files, and folders below, fall back to the shared presenter and are expanded
        // automatically.
        return myPresenter.PresentProjectFile(projectFile, default, default, autoExpand: true);
      }

      if (item.ProjectItem is IProjectFolder projectFolder)
        return myPresenter.PresentProjectFolder(projectFolder, default, default, autoExpand: true);

      // Items that are neither files nor folders cannot be presented and throw.
      throw new System.InvalidOperationException($"Unknown item {item.ProjectItem}");
    }
  }
}
