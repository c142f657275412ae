/*
 * Builds the next template content from a collection of expanders, an index into it, and a string
 * context map.
 */
using System.Collections.Generic;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates.DotNetTemplates;

public interface IDotNetTemplateContentFactory
{
  RdProjectTemplateContent CreateNextParameters(
    IReadOnlyCollection<DotNetProjectTemplateExpander> expanders,
    int index,
    IDictionary<string, string> context
  );
}
