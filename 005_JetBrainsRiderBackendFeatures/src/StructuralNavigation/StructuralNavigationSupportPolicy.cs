/*
 * Decides per editor whether structural navigation applies by looking up a support policy for the
 * language type of the document's PSI source file. The C#, VB and XAML project file types register
 * policies that always answer yes. The extension method is the one check that both the disabler
 * and the notification call.
 */
using JetBrains.Application.Settings;
using JetBrains.DocumentManagers;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.FileTypes;
using JetBrains.MelbeTra.Feature.Services.Editor;
using JetBrains.MelbeTra.Psi;
using JetBrains.TextControl;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.StructuralNavigation
{
    public interface IStructuralNavigationSupportPolicy
    {
        bool IsEnabled(ITextControl textControl);
    }

    [ProjectFileType(typeof(CSharpProjectFileType))]
    public class CSharpStructuralNavigationSupportPolicy : IStructuralNavigationSupportPolicy
    {
        public bool IsEnabled(ITextControl textControl) => true;
    }

    [ProjectFileType(typeof(VBProjectFileType))]
    public class VBStructuralNavigationSupportPolicy : IStructuralNavigationSupportPolicy
    {
        public bool IsEnabled(ITextControl textControl) => true;
    }

    [ProjectFileType(typeof(XamlProjectFileType))]
    public class XamlStructuralNavigationSupportPolicy : IStructuralNavigationSupportPolicy
    {
        public bool IsEnabled(ITextControl textControl) => true;
    }

    public static class StructuralNavigationSupportPolicyEx
    {
        public static bool IsStructuralNavigationEnabled(this IProjectFileTypeServices projectFileTypeServices, ITextControl textControl)
        {
            var document = textControl.Document;
            var solution = document.TryGetSolution();
            // A document outside any solution, or one with no PSI source file in it, is treated as
            // unsupported.
            if (solution == null)
                return false;

            var sourceFile = document.GetPsiSourceFile(solution);
            if (sourceFile == null)
                return false;

            // A language type with no registered policy yields null, which also means disabled.
            var policy = projectFileTypeServices.TryGetService<IStructuralNavigationSupportPolicy>(sourceFile.LanguageType);
            return policy != null && policy.IsEnabled(textControl);
        }
    }
}
