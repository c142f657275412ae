// Stand-in for the vendor platform's ProjectModelEditorException: an edit of the project model that
// the IDE asked for and that cannot be made; its message is the IDE's answer.
using System;

namespace JetBrains.RdBackend.Common.Features.ProjectModel
{
  public class ProjectModelEditorException : Exception
  {
    public ProjectModelEditorException(string message) : base(message) { }
  }
}
