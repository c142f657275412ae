/*
 * Writes source for an NSObject user type into a TextWriter, either a stub or a designer file, and
 * each method returns a bool. It also exposes the project file type of what it generates.
 */
using System.IO;
using JetBrains.Annotations;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Features.Xamarin.XCode.TypeSystem;

namespace JetBrains.Rider.Backend.Features.Xamarin.XCode.CodeGeneration
{
  public interface ISourceFileGenerator
  {
    [NotNull]
    ProjectFileType ProjectFileType { get; }

    bool GenerateStub([NotNull] NSObjectUserType type, [NotNull] TextWriter writer);
    bool GenerateDesigner([NotNull] NSObjectUserType type, [NotNull] TextWriter writer);
  }
}
