/*
 * Adds a Blazor WebAssembly option to the .NET project template dialog. The provider supplies one
 * parameter object per call. Each parameter builds the content for the parameters after it first.
 * It then either passes that content through or wraps it in its own node, the second only for
 * templates whose identity starts with "Microsoft.Web.Blazor.Wasm". IsHostedParameter adds a
 * "Hosted" option node only when the template declares a parameter with that name.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates.DotNetExtensions;
using JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates.DotNetTemplates;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using JetBrains.Util;
using Microsoft.TemplateEngine.Abstractions;

namespace JetBrains.Rider.Backend.Features.Wasm.Blazor.ProjectTemplates
{
  public abstract class BlazorWasmSpecificParameter : DotNetTemplateParameter
  {
    protected BlazorWasmSpecificParameter([NotNull] string name, [NotNull] string presentableName, [CanBeNull] string tooltip)
      : base(name, presentableName, tooltip)
    {
    }

    public override RdProjectTemplateContent CreateContent(DotNetProjectTemplateExpander expander, IDotNetTemplateContentFactory factory,
      int index, IDictionary<string, string> context)
    {
      // The remaining parameters are built first with index + 1, so this parameter can either
      // return them unchanged or link them as the tail of its own node.
      var next = factory.CreateNextParameters(new[] { expander }, index + 1, context);
      // For any other template this parameter adds nothing, and the chain continues as if it were
      // absent.
      if (!IsBlazorWasmTemplate(expander.TemplateInfo)) return next;
      return CreateSpecificContent(expander, factory, index, context, next);
    }

    /// <summary>
    /// Reached only for Blazor WebAssembly templates; implementations get the already-built next
    /// content and must return it or a node that links to it.
    /// </summary>
    protected abstract RdProjectTemplateContent CreateSpecificContent(DotNetProjectTemplateExpander expander,
      IDotNetTemplateContentFactory factory, int index, IDictionary<string, string> context, RdProjectTemplateContent next);

    private static bool IsBlazorWasmTemplate(ITemplateInfo templateInfo)
    {
      // Plain StartsWith is case-sensitive, and any identity that shares the prefix counts as a
      // match.
      return templateInfo.Identity.StartsWith("Microsoft.Web.Blazor.Wasm");
    }
  }

  [ShellComponent]
  public class BlazorWasmSpecificParametersProvider : IDotNetTemplateParameterProvider
  {
    public int Priority => 1000;
    public IReadOnlyCollection<DotNetTemplateParameter> Get()
    {
      // A fresh array on each call, holding a single parameter.
      return new DotNetTemplateParameter[]
      {
        new IsHostedParameter(),
      };
    }
  }

  public class IsHostedParameter : BlazorWasmSpecificParameter
  {
    public IsHostedParameter()
      : base("Hosted", Strings.BlazorWasm_IsHosted_Text, Strings.BlazorWasm_IsHosted_Tooltip)
    {
    }

    protected override RdProjectTemplateContent CreateSpecificContent(DotNetProjectTemplateExpander expander,
      IDotNetTemplateContentFactory factory, int index, IDictionary<string, string> context, RdProjectTemplateContent next)
    {
      // The option node is only built when the template itself declares a parameter named
      // "Hosted", so no option appears for a template that lacks it.
      if (expander.TemplateInfo.GetParameter(Name) != null)
      {
        // The node carries this parameter's name, label and tooltip and keeps next as its
        // continuation.
        return new RdProjectTemplateOptionParameter(Name, PresentableName, Tooltip, false, next);
      }

      return next;
    }
  }
}
