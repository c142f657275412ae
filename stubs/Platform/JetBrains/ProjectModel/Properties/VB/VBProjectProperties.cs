// Stand-in for the vendor platform's VBProjectProperties: the properties of a Visual Basic project.
using System.Collections.Generic;

namespace JetBrains.ProjectModel.Properties.VB
{
  public sealed class VBProjectProperties : ProjectPropertiesBase
  {
    public VBProjectProperties(ProjectKind kind, IEnumerable<IProjectConfiguration> configurations) : base(kind, configurations, ProjectLanguage.VBASIC) { }
  }
}
