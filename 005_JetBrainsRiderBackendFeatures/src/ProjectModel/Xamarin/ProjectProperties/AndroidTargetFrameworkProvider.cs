/*
 * Adds a "Target Android API" combo box to the project property editor of single-target Xamarin
 * Android projects. Add resolves the project's current target framework to an Android API, merges
 * it with the APIs the solution's Android SDK has installed, and shows them as choices. It then
 * registers a handler with the preserver. When the combo is saved, the handler turns the chosen
 * API level back into a TargetFrameworkVersion value.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.platforms;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.Platform.MsBuildHost.Utils;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.NuGet.TargetFrameworks;
using JetBrains.Rider.Backend.Resources;
using JetBrains.RdBackend.Common.Features.ProjectModel.View.EditProperties.Projects.MsBuild;
using JetBrains.RdBackend.Common.Features.ProjectModel.View.EditProperties.Projects.MsBuild.Providers;
using JetBrains.RdBackend.Common.Features.ProjectModel.View.EditProperties.Utils;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ProjectModel.Xamarin.ProjectProperties
{
	[ShellFeaturePart]
	public class AndroidTargetFrameworkProvider : DefaultTargetFrameworkListProvider
	{
		private readonly AndroidSdkProvider myAndroidSdkProvider;
		/// <summary>
		/// Links the combo box item to its custom save handler; both registrations must use the
		/// same id.
		/// </summary>
		private const string AndroidApiPropertyId = "AndroidApiProperty";

		public AndroidTargetFrameworkProvider(RiderTargetFrameworkProvider targetFrameworkProvider,
		  AndroidSdkProvider androidSdkProvider) : base(targetFrameworkProvider)
		{
			myAndroidSdkProvider = androidSdkProvider;
		}

		public override bool IsApplicable(IProject project)
		{
			// Add calls Single() on TargetFrameworkIds, so this check on exactly one framework is
			// what makes that call valid.
			return project.TargetFrameworkIds.Count == 1 && XamarinUtils.IsXamarinAndroid(project);
		}
		
		public override void Add(Lifetime lifetime, RdEditPropertySection section, IProject project,
		  Dictionary<string, RdCalculateProperty> properties, IMsBuildPreserver preserver)
		{
			var current = project.TargetFrameworkIds.Single();
			// A framework that maps to no known Android API gets no combo box at all.
			var projectApiInfo = AndroidApiInfo.FindByTargetFrameworkId(current);

			if (projectApiInfo == null)
				return;

			// The installed APIs are looked up among the MonoAndroid target frameworks that the
			// framework provider reports as available.
			var availableTf = TargetFrameworkProvider.GetAvailableTargetFrameworks(false, FrameworkIdentifier.MonoAndroid);
			var installed = myAndroidSdkProvider.GetForSolution().GetInstalledApi(availableTf);

			// The set starts with the project's own API so the current value is always a choice,
			// even when that SDK level is not installed; the HashSet drops it if it is also
			// installed.
			var apiInfos = new HashSet<AndroidApiInfo>() {projectApiInfo};
			apiInfos.AddRange(installed);

			if (apiInfos.IsEmpty())
			{
				EditPropertyItemBuilder.Text(projectApiInfo.Presentation, ourTitle);
				return;
			}

			// Sorting uses the Id string, which is the API level as text, so the order is textual
			// rather than numeric.
			var values = apiInfos.Select(ToValue).OrderBy(x => x.Id).ToList();
			var selected = ToValue(projectApiInfo);
			var property =
				EditPropertyItemBuilder.ComboBox(values, selected, ourTitle, AndroidApiPropertyId);

			section.Items.Add(property);

			preserver.RegisterCustomHandler(AndroidApiPropertyId, item =>
			{
				// The preserver passes back the item registered under AndroidApiPropertyId, which
				// is the combo box built above.
				var combo = (RdEditPropertyItemComboBox) item;
				var value = combo.Value;

				if (!value.HasValue())
					return null;

				// The selected Id is the API level string produced by ToValue, so it maps straight
				// back to an AndroidApiInfo.
				var api = AndroidApiInfo.FindByApiLevel(value.Value.Id);
				if (api == null)
					return null;

				// Writes the chosen API's project-file version into the TargetFrameworkVersion
				// MSBuild property.
				return new CustomHandlerResult("TargetFrameworkVersion", api.ProjectFileVersion, false);
			});
		}

		/// <summary>
		/// The combo value's Id is the numeric API level and its text is the API's display name.
		/// </summary>
		private static RdEditPropertyItemComboBoxValue ToValue([NotNull] AndroidApiInfo apiInfo)
		{
			return MsBuildModelHelper.CreateSimpleEditPropertyItemComboBoxValue(apiInfo.ApiLevel.ToString(),
				apiInfo.Presentation);
		}

		private static readonly string ourTitle = Strings.TargetAndroidAPI_Text;
	}
}
