/*
 * Finds the presentation of the workspace focused in a data context. It returns null when the
 * context holds no focused workspace id or no IWorkspacePresentationsRegistry component; otherwise
 * it asks the registry for that id.
 */
using JetBrains.Application.DataContext;
using JetBrains.dotCover.Interactive.Core.SnapshotCore.WorkspacePresentation.Interface;
using JetBrains.dotCover.Interactive.Core.Workspaces;

namespace JetBrains.dotCover.Interactive.Core.SnapshotCore.WorkspacePresentation
{
    public static class DataContextExtension
    {
        public static IWorkspacePresentation TryGetFocusedWorkspacePresentation(this IDataContext dataContext)
        {
            var focusedWorkspaceId = dataContext.GetData(WorkspaceDataConstants.FocusedWorkspaceId);
            if (focusedWorkspaceId == null)
                return null;
            return dataContext.TryGetComponent<IWorkspacePresentationsRegistry>()
                   ?.TryGetWorkspacePresentation(focusedWorkspaceId);
        }
    }
}
