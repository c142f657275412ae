/*
 * Finds the source-file code generator that matches a project's default language file type. It
 * picks from all registered generators, which are copied once into a list at construction. When
 * nothing matches, it writes a warning to the Xcode output and returns null, so callers must
 * handle a missing generator.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.I18n;
using JetBrains.ProjectModel;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Xamarin.XCode.CodeGeneration
{
  [SolutionComponent]
  public class SourceFileGeneratorProvider
  {
    private readonly XCodeOutput myOutput;
    private readonly IReadOnlyCollection<ISourceFileGenerator> myGenerators;

    public SourceFileGeneratorProvider(IEnumerable<ISourceFileGenerator> generators, XCodeOutput output)
    {
      myOutput = output;
      // The incoming enumerable is materialized here, so later lookups do not enumerate it again.
      myGenerators = generators.ToList();
    }
    
    [CanBeNull]
    public ISourceFileGenerator Get([NotNull] IProject project)
    {
      return Get(project.ProjectProperties.DefaultLanguage.DefaultProjectFileType);
    }

    [CanBeNull]
    private ISourceFileGenerator Get([NotNull] ProjectFileType projectFileType)
    {
      // The match compares project file types with Equals, and a null result is the case reported
      // below.
      var generator = myGenerators.SingleItem(x => Equals(x.ProjectFileType, projectFileType));
      if (generator == null)
        myOutput.Warning(Resources.Strings.UnableToFindTheCodeGeneratorFor__Text.Format(projectFileType.Name.NON_LOCALIZABLE()));
      return generator;
    }
  }
}
