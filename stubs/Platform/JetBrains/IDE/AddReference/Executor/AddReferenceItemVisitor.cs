// Stand-in for the vendor platform's AddReferenceItemVisitor: commits each kind of reference chosen in the add-reference dialog.
using JetBrains.IDE.AddReference.Items;

namespace JetBrains.IDE.AddReference.Executor
{
  public abstract class AddReferenceItemVisitor
  {
    public abstract void VoidVisit(AddAssemblyReference addAssemblyReference);
    public abstract void VoidVisit(AddProjectReference addProjectReference);
    public abstract void VoidVisit(AddComReference addComReference);
  }
}
