/*
 * Carries one PSI change notification: the changed source code info and the project file it
 * belongs to.
 */
using System.Collections.Generic;
using JetBrains.dotCover.Workspace.Contract.SourceCodeMapping;
using JetBrains.ProjectModel;

namespace JetBrains.dotCover.Ide.Core.UnitTesting.Model.ContinuousTesting.PsiBasedAffectedTestsDetection
{
  public class PsiChange
  {
    /// <summary>
    /// The detector enumerates this and adds each item to its pending set.
    /// </summary>
    public IEnumerable<SourceCodeInfo> ChangedCodeInfo { get; }
    public IProjectFile ProjectFile { get; }

    public PsiChange(IEnumerable<SourceCodeInfo> changedCodeInfo, IProjectFile projectFile)
    {
      ChangedCodeInfo = changedCodeInfo;
      ProjectFile = projectFile;
    }
  }
}
