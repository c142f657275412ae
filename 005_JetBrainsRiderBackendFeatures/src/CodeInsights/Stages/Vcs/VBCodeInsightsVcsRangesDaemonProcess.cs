/*
 * Visual Basic variant of the VCS-ranges code-insight stage. The stage creates this process for VB
 * files, and the process narrows which declarations get insights. Types owning members, methods,
 * constructors and operators qualify. Properties qualify only when they are not auto-implemented.
 */
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.MelbeTra.Psi.VB;
using JetBrains.MelbeTra.Psi.VB.Tree;
using JetBrains.RdBackend.Common.Features.CodeInsights;
using JetBrains.RdBackend.Common.Features.CodeInsights.Stages.Vcs;

namespace JetBrains.Rider.Backend.Features.CodeInsights.Stages.Vcs
{
  [DaemonStage(HighlightingTypes = new[] {typeof(CodeInsightsVcsRangesHighlighting)})]
  public class VBCodeInsightsVcsRangesStageBase : CodeInsightsVcsRangesStageBase<VBLanguage>
  {
    protected override IDaemonStageProcess CreateProcess(IFile file, IDaemonProcess process) =>
        new VBCodeInsightsVcsRangesDaemonProcess(file, process);
  }

  public class VBCodeInsightsVcsRangesDaemonProcess : CodeInsightsVcsRangesDaemonProcess
  {
    public VBCodeInsightsVcsRangesDaemonProcess(IFile file, IDaemonProcess process) : base(file, process)
    {
    }

    protected override bool IsApplicable(IDeclaration declaration)
    {
      if (CodeInsightsUtil.IsInvalidForInsights(declaration)) return false;

      if (declaration is ITypeMemberOwnerDeclaration) return true;
      // An auto property such as "Property Name As String" is skipped, while one with explicit
      // accessors qualifies.
      if (declaration is IPropertyDeclaration propertyDeclaration && !propertyDeclaration.IsAuto) return true;

      return declaration is IMethodDeclaration || declaration is IConstructorDeclaration || declaration is IOperatorDeclaration;
    }
  }
}
