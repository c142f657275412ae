// Stand-in for the vendor platform's NamingManager: the solution's naming rules (the code model's checks of names are not here).
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Psi.Naming
{
  [SolutionComponent]
  public class NamingManager
  {
    public JetBrains.MelbeTra.Psi.Naming.Elements.NameParser Parsing { get; } = new JetBrains.MelbeTra.Psi.Naming.Elements.NameParser();
    public JetBrains.MelbeTra.Psi.Naming.Impl.UniqueNamesService UniqueNamesService { get; } = new JetBrains.MelbeTra.Psi.Naming.Impl.UniqueNamesService();
  }
}
