// Stand-in for the vendor platform's properties of a project in a language of no other kind (F#, C++, ...).
using System.Collections.Generic;

namespace JetBrains.ProjectModel.Properties
{
  public sealed class UnknownProjectProperties : ProjectPropertiesBase
  {
    public UnknownProjectProperties(ProjectKind kind, IEnumerable<IProjectConfiguration> configurations, ProjectLanguage language = ProjectLanguage.UNKNOWN) : base(kind, configurations, language) { }
  }
}
