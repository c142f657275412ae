/*
 * Supplies a single .NET template parameter, "UseProgramMain", presented as a boolean option.
 * CreateContent builds the remaining parameter chain first. When the template declares this
 * parameter, it wraps that chain in an option; otherwise it returns the chain as is.
 */
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.Application.Environment;
using JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates.DotNetTemplates;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.RdProjectTemplateContents;

namespace JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates.DotNetExtensions;

[ShellComponent]
public class UseProgramMainParameterProvider : IDotNetTemplateParameterProvider
{
    public int Priority => 1000;

    public IReadOnlyCollection<DotNetTemplateParameter> Get()
    {
        return new[] { new UseProgramMainParameter() };
    }

    private class UseProgramMainParameter : DotNetTemplateParameter
    {
        public UseProgramMainParameter() : base("UseProgramMain", Strings.Do_not_use_top_level_statements_Text,
            Strings.Do_not_use_top_level_statements_Tooltip)
        {
        }

        public override RdProjectTemplateContent CreateContent(DotNetProjectTemplateExpander expander,
            IDotNetTemplateContentFactory factory, int index, IDictionary<string, string> context)
        {
            var parameter = expander.TemplateInfo.GetParameter(Name);

            // The following parameters start at index + 1 and are built whether or not this one is
            // shown.
            var nextContent = factory.CreateNextParameters(new[] { expander }, index + 1, context);

            // A missing parameter or default value falls back to "false". bool.Parse accepts
            // "True" or "false" in any case, but throws on text such as "yes".
            var defaultValue = parameter?.DefaultValue ?? "false";
            var value = bool.Parse(defaultValue);

            // A template without this parameter contributes no option; only the following content
            // is returned.
            if (parameter != null)
                return new RdProjectTemplateOptionParameter(Name, PresentableName, Tooltip, value, nextContent);

            return nextContent;
        }
    }
}
