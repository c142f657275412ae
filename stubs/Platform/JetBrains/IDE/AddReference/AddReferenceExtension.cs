// Stand-in for the vendor platform's AddReferenceExtension: what a kind of project changes in the IDE's
// add-reference dialog: whether it applies to a project, its own committer of the chosen items (none:
// the dialog's default one), the dialog's options and the sources of references offered.
using JetBrains.IDE.AddReference.Executor;
using JetBrains.IDE.AddReference.Sources;
using JetBrains.Platform.MsBuildHost.ProjectModel;
using JetBrains.ProjectModel;

namespace JetBrains.IDE.AddReference
{
  public abstract class AddReferenceExtension
  {
    public abstract bool IsApplicable(IProject project);

    public virtual AddReferenceItemVisitor CreateCustomCommitter(IProject project, MsBuildProjectModelSession session) => null;

    public virtual AddReferenceItemModificators PatchModificators(AddReferenceItemModificators modificators) => modificators;

    public virtual bool IsSupportedSource(IAddReferenceSource referenceSource) => true;
  }
}
