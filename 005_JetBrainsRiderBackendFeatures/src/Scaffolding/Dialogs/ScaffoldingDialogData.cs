/*
 * Base for data collected before a dialog opens; its comparer orders class presentations by
 * display text, ordinally and case-sensitively.
 */
using System;

namespace JetBrains.Rider.Backend.Features.Scaffolding.Dialogs
{
	public class ScaffoldingDialogData
	{
		protected static Comparison<ScaffoldingClassPresentation> GetComparer()
		{
			return (efp1, efp2) => StringComparer.Ordinal.Compare(efp1.Presentation,efp2.Presentation);
		}
	}
}
