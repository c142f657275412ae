// Stand-in for the vendor platform's ProjectFileTypeAttribute: marks a service of the files of a project file type.
using System;

namespace JetBrains.ProjectModel
{
  [AttributeUsage(AttributeTargets.Class)]
  public sealed class ProjectFileTypeAttribute : Attribute
  {
    public ProjectFileTypeAttribute(Type projectFileType) { ProjectFileType = projectFileType; }

    public Type ProjectFileType { get; }
  }
}
