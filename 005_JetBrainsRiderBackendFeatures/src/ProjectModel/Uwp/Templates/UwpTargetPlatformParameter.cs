/*
 * Adds a TargetPlatform choice to .NET project templates, with one option for each installed UWP
 * SDK, newest first. Each option carries the content of the following template parameters, built
 * with the chosen version written into the context. When the template lacks the parameter, it is
 * skipped. When no SDK is installed, an invalid-parameter entry with a download link is shown in
 * its place. A shell component supplies this parameter together with the minimum-platform
 * parameter.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.I18n;
using JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates.DotNetExtensions;
using JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates.DotNetTemplates;
using JetBrains.Rider.Model;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Util;

// MelbeTra disable StringLiteralTypo

namespace JetBrains.Rider.Backend.Features.ProjectModel.Uwp.Templates
{
    public class UwpTargetPlatformParameter : DotNetTemplateParameter
    {
        private readonly UwpSdkManager myManager;

        public UwpTargetPlatformParameter(UwpSdkManager manager) : base("TargetPlatform", "TargetPlatform".TODO(), Strings.TargetPlatformVersionOfUWPSDK_ToolTip)
        {
            myManager = manager;
        }

        public override RdProjectTemplateContent CreateContent(DotNetProjectTemplateExpander expander, IDotNetTemplateContentFactory factory, int index, IDictionary<string, string> context)
        {
            // A template that does not declare this parameter goes straight on to the next index,
            // and the context is left unchanged.
            var parameter = expander.TemplateInfo.GetParameter(Name);
            if (parameter == null)
                return factory.CreateNextParameters(new[] { expander }, index + 1, context);

            var installedSdks = myManager.GetSdks();
            if (installedSdks.IsEmpty())
            {
                // The rest of the parameters are still built and passed as thenContent, so the
                // parameters after this one stay available while this one is invalid.
                var invalidParameterContent = factory.CreateNextParameters(new[] { expander }, index + 1, context);
                return new RdProjectTemplateInvalidParameter(Name, PresentableName, Strings.UWPSDKIsNotFound_Text,
                    link: UwpUtils.SdkLink, linkText: UwpUtils.SdkLinkName, thenContent: invalidParameterContent);
            }

            var content = new List<RdProjectTemplateGroupOption>();
            var sdks = installedSdks.OrderByDescending(x => x.Platform.Version);
            foreach (var sdk in sdks)
            {
                var version = sdk.Platform.Version.ToString();
                // Each option gets its own copy of the context, so one SDK's version never leaks
                // into the content built for another option.
                var overrideContext = new Dictionary<string, string>(context)
                {
                    {Name, version}
                };
                var overrideContent = factory.CreateNextParameters(new[] { expander }, index + 1, overrideContext);
                content.Add(new RdProjectTemplateGroupOption(version,
                    UwpUtils.PresentPlatform(sdk.Platform).TODO(), overrideContent: overrideContent));
            }

            // The list cannot be empty here, because the empty case returned earlier. Its first
            // entry, the highest version, becomes the default option.
            return new RdProjectTemplateGroupParameter(Name, PresentableName, content.First().Option, Tooltip, content);
        }
    }

    [ShellComponent]
    public class UwpTargetPlatformParameterProvider : IDotNetTemplateParameterProvider
    {
        private readonly UwpSdkManager myManager;

        public UwpTargetPlatformParameterProvider(UwpSdkManager manager)
        {
            myManager = manager;
        }

        public int Priority => 100;
        public IReadOnlyCollection<DotNetTemplateParameter> Get()
        {
            // Both parameters share the same SDK manager instance.
            return new DotNetTemplateParameter[]
            {
                new UwpTargetPlatformParameter(myManager),
                new UwpMinimumPlatformParameter(myManager)
            };
        }
    }
}
