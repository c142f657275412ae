/*
 * Two project model view extensions attach WinForms data to project files, based on the designer
 * type string stored under WindowsFormsTypeKey. The ID extension adds the file's persistent ID
 * only for files whose type is set and is not "None". The type extension adds the raw type string
 * for any file that has one, "None" included. Files without a matching value fall back to the base
 * implementation.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;
using JetBrains.MelbeTra.Features.WinForms.Designer.Host;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Designer.WinForms.ProjectModel
{
    [ZoneMarker(typeof(WinFormsDesignerZone))]
    [SolutionInstanceComponent]
    public class WinFormsProjectModelIdExtension : ProjectModelViewPresenterExtension
    {
        public override bool TryAddUserData(IProjectFile projectFile, out string name, out string value)
        {
            var data = projectFile.GetData<string>(WinFormsExtensions.WindowsFormsTypeKey);
            if (data == null || data == "None")
                return base.TryAddUserData(projectFile, out name, out value);

            name = "WINFORMS.ID";
            // The persistent ID lets the frontend refer back to this exact project file.
            value = projectFile.GetPersistentID();
            return true;
        }
    }
    
    [ZoneMarker(typeof(WinFormsDesignerZone))]
    [SolutionInstanceComponent]
    public class WinFormsProjectModelTypeExtension : ProjectModelViewPresenterExtension
    {
        public override bool TryAddUserData(IProjectFile projectFile, out string name, out string value)
        {
            var data = projectFile.GetData<string>(WinFormsExtensions.WindowsFormsTypeKey);
            if (data == null)
                return base.TryAddUserData(projectFile, out name, out value);

            name = "WINFORMS.TYPE";
            value = data;
            return true;
        }
    }
}
