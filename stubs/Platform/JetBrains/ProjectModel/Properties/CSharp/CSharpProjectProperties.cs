// Stand-in for the vendor platform's CSharpProjectProperties: the properties of a C# project.
using System.Collections.Generic;

namespace JetBrains.ProjectModel.Properties.CSharp
{
  public sealed class CSharpProjectProperties : ProjectPropertiesBase
  {
    public CSharpProjectProperties(ProjectKind kind, IEnumerable<IProjectConfiguration> configurations) : base(kind, configurations, ProjectLanguage.CSHARP) { }
  }
}
