/*
 * Turns the code-inspection severity options page into a tree of protocol models and collects the
 * page's searchable keywords. Convert walks each root group, then its groups, then their elements,
 * recursing into nested elements, and builds one model object for each view model. For every pair
 * it subscribes two-way bindings that live as long as the dialog lifetime. A view-model change is
 * queued through the dispatcher and written onto the model, and a model change is queued back onto
 * the view model. The shared flag used by WithLocalChange, together with equality checks before
 * each write, stops a value from bouncing back and forth.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.UI.Options;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Impl;
using JetBrains.MelbeTra.Daemon.OptionPages.Inspections;
using JetBrains.MelbeTra.Daemon.OptionPages.Inspections.ViewModel.CodeInspectionSeverity;
using JetBrains.MelbeTra.Daemon.SolutionAnalysis.OptionPages.InspectionSeverityPage;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.Inspections;
using JetBrains.Util;
using Severity = JetBrains.Rider.Model.Severity;

namespace JetBrains.Rider.Backend.Features.Settings.OptionsPage.Inspections
{
	/// <summary>
	/// Registered as a shell component, the same instance acts as the page converter and as the
	/// keyword collector for the severity page.
	/// </summary>
	[ShellComponent]
  internal class RiderInspectionSeverityPageHelper : IOptionsPageConverterAlsoForKeywords, IOptionPageConverter, ISearchableOptionsPageKeywordsCollector
  {
    /// <summary>
    /// Every write that crosses from one side to the other is posted through this queue instead of
    /// running inside the change handler that noticed it.
    /// </summary>
    [NotNull] private readonly ShellRdDispatcher myDispatcher;
    [NotNull] private readonly ILogger myLogger;

    public RiderInspectionSeverityPageHelper([NotNull] ShellRdDispatcher dispatcher, [NotNull] ILogger logger)
    {
      myDispatcher = dispatcher;
      myLogger = logger;
    }

    /// <summary>
    /// True only while WithLocalChange is running its action.
    /// </summary>
    bool myLocalChangeFlag;

    /// <summary>
    /// Runs the action unless another WithLocalChange call is already in progress, in which case
    /// the action is silently dropped. When a queued view-model change writes a model property
    /// inside this wrapper, the model's change handler fires at once and its nested WithLocalChange
    /// returns early, so the value is not sent back to the view model. The finally block resets the
    /// flag even if the action throws.
    /// </summary>
    private void WithLocalChange(Action a)
    {
      if (myLocalChangeFlag) return;

      try
      {
        myLocalChangeFlag = true;
        a();
      }
      finally
      {
        myLocalChangeFlag = false;
      }
    }

    private InspectionSeverityRootModelBase TransformLanguageGroupItem(SeverityRootGroupViewModel it, Lifetime dialogLifetime)
    {
	    // Each inner element of a root group is cast to SeverityGroupViewModel, so an element of
	    // any other type throws while the list is built.
	    var data = it.InnerElements.Cast<SeverityGroupViewModel>().Select(group => TransformGroup(@group, dialogLifetime)).ToList();
      // Language roots keep their title wrapped in an RdLanguage, and custom roots keep it as
      // plain text. Any other root type throws.
      switch (it)
      {
        case SeverityLanguageGroupViewModel lg:
          return new InspectionLanguageGroupModel(new RdLanguage(lg.Title), data);
        case SeverityCustomRootGroupViewModel customRoot:
          return new InspectionCustomGroupModel(customRoot.Title, data);
        default:
          throw new ArgumentOutOfRangeException(nameof(it));
      }
    }

    private InspectionSeverityGroupModel TransformGroup(SeverityGroupViewModel group, Lifetime dialogLifetime)
    {
	    // Children are transformed before the bindings below are attached, so the whole subtree
	    // already exists when the group is returned.
	    var result = new InspectionSeverityGroupModel(group.Title,
		    @group.InnerElements.ToList(it => TransformItem(it, dialogLifetime)));

      // CanResetSeverity only flows from the view model to the model. A reset request flows the
      // other way through the ResetSeverity signal and runs the view model's command on the
      // dispatcher.
      group.CanResetSeverity.Change.Advise_HasNew(dialogLifetime, args => myDispatcher.Queue(() => result.CanResetSeverity.Value = args.New));
      result.ResetSeverity.Advise(dialogLifetime, () =>
      {
        myDispatcher.Queue(() =>
        {
          group.ResetSeverity.Execute(null);
        });
      });

      // The starting value is copied directly, and later changes arrive through the queued handler
      // above.
      result.CanResetSeverity.Value = group.CanResetSeverity.Value;
      return result;
    }

    /// <summary>
    /// A type-pattern switch takes the first case that matches. If one of these view-model types
    /// derives from another, reordering the cases changes which transform runs.
    /// </summary>
    private InspectionModelBase TransformItem(SeverityElementViewModelBase it, Lifetime dialogLifetime)
    {
      switch (it)
      {
        case SeverityCompoundViewModel compoundItem:
          return TransformCompoundItem(compoundItem, dialogLifetime);
        case SeverityViewModel severityItem:
          return TransformSeverityItem(severityItem, dialogLifetime);
        case HighlightingBoolSettingViewModel boolSettingItem:
          return TransformBoolSettingItem(boolSettingItem, dialogLifetime);
        case HighlightingSeveritySettingViewModel severitySettingItem:
          return TransformSeveritySettingItem(severitySettingItem, dialogLifetime);
        default:
          throw new ArgumentException("Severity model element is of unsupported class");
      }
    }

    private InspectionModelBase TransformCompoundItem(SeverityCompoundViewModel compoundItem, Lifetime dialogLifetime)
    {
	    // The compound model receives its children, transformed recursively, and a Severity that
	    // MakeSeverity has already bound both ways.
	    var compoundInspectionModel = new CompoundInspectionModel(compoundItem.InnerElements.ToList(item => TransformItem(item, dialogLifetime)),
		    MakeSeverity(compoundItem, dialogLifetime), compoundItem.Title, compoundItem.Description);

      compoundItem.CanResetSeverity.Change.Advise_HasNew(dialogLifetime, args => myDispatcher.Queue(() => compoundInspectionModel.CanResetSeverity.Value = args.New));
      compoundInspectionModel.ResetSeverity.Advise(dialogLifetime, () => myDispatcher.Queue(() => compoundItem.ResetSeverity.Execute(null)));

      compoundInspectionModel.IsEnabled.Value = compoundItem.IsEnabled.Value;
      // The queued handler compares the values before writing, so a value the model already holds,
      // such as one that started on the model side, is not written again.
      compoundItem.IsEnabled.Change.Advise_HasNew(dialogLifetime, args => myDispatcher.Queue(() =>
      {
        if (compoundInspectionModel.IsEnabled.Value != args.New)
        {
          WithLocalChange(() => compoundInspectionModel.IsEnabled.Value = args.New);
        }
      }));
      // The flag only covers the Queue call and not the queued write that runs later. The echo
      // from the resulting view-model change is stopped by the equality check in the handler
      // above.
      compoundInspectionModel.IsEnabled.Change.Advise(dialogLifetime, b =>
      {
        WithLocalChange(() => myDispatcher.Queue(() => { compoundItem.IsEnabled.Value = b; }));
      });

      compoundInspectionModel.CanResetSeverity.Value = compoundItem.CanResetSeverity.Value;
      return compoundInspectionModel;
    }

    private InspectionModelBase TransformSeverityItem(SeverityViewModel singleItem, Lifetime dialogLifetime)
    {
	    // A SeverityViewModel that has children becomes a compound model, otherwise a single
	    // model. Both kinds then get the same reset and enabled bindings.
	    InspectionModelBase inspectionModel = singleItem.InnerElements.Any()
      ? new CompoundInspectionModel(singleItem.InnerElements.ToList(item => TransformItem(item, dialogLifetime)),
				MakeSeverity(singleItem, dialogLifetime), singleItem.Title, singleItem.Description)
      : new SingleInspectionModel(MakeSeverity(singleItem, dialogLifetime), singleItem.Title, singleItem.Description);

	  singleItem.CanResetSeverity.Change.Advise_HasNew(dialogLifetime, args => myDispatcher.Queue(() => inspectionModel.CanResetSeverity.Value = args.New));
      inspectionModel.ResetSeverity.Advise(dialogLifetime, () => myDispatcher.Queue(() => singleItem.ResetSeverity.Execute(null)));

      inspectionModel.IsEnabled.Value = singleItem.IsEnabled.Value;
      singleItem.IsEnabled.Change.Advise_HasNew(dialogLifetime, args => myDispatcher.Queue(() =>
      {
        if (inspectionModel.IsEnabled.Value != args.New)
        {
          WithLocalChange(() => inspectionModel.IsEnabled.Value = args.New);
        }
      }));
      inspectionModel.IsEnabled.Change.Advise(dialogLifetime, b =>
      {
        // The model value is nullable here, and GetValueOrDefault turns a null into false on the
        // view model.
        WithLocalChange(() => myDispatcher.Queue(() => { singleItem.IsEnabled.Value = b.GetValueOrDefault(); }));
      });


      inspectionModel.CanResetSeverity.Value = singleItem.CanResetSeverity.Value;
      return inspectionModel;
    }

    private InspectionModelBase TransformBoolSettingItem(HighlightingBoolSettingViewModel boolSettingItem, Lifetime dialogLifetime)
    {
	    // A bool setting has no Severity. Its Value is bound both ways, in the same way as
	    // IsEnabled.
	    var inspectionModel = new InspectionBoolSettingModel(boolSettingItem.Title, boolSettingItem.Description);

      boolSettingItem.CanResetSeverity.Change.Advise_HasNew(dialogLifetime, args => myDispatcher.Queue(() => inspectionModel.CanResetSeverity.Value = args.New));
      inspectionModel.ResetSeverity.Advise(dialogLifetime, () => myDispatcher.Queue(() => boolSettingItem.ResetSeverity.Execute(null)));

      inspectionModel.IsEnabled.Value = boolSettingItem.IsEnabled.Value;
      boolSettingItem.IsEnabled.Change.Advise_HasNew(dialogLifetime, args => myDispatcher.Queue(() =>
      {
        if (inspectionModel.IsEnabled.Value != args.New)
        {
          WithLocalChange(() => inspectionModel.IsEnabled.Value = args.New);
        }
      }));
      inspectionModel.IsEnabled.Change.Advise(dialogLifetime, b =>
      {
        WithLocalChange(() => myDispatcher.Queue(() => { boolSettingItem.IsEnabled.Value = b.Value; }));
      });


      inspectionModel.CanResetSeverity.Value = boolSettingItem.CanResetSeverity.Value;

      // The bool Value follows the same pattern: copy first, then a compare-and-write from the
      // view model and a queued write back from the model.
      inspectionModel.Value.Value = boolSettingItem.Value.Value;
      boolSettingItem.Value.Change.Advise_HasNew(dialogLifetime, args => myDispatcher.Queue(() =>
      {
        if (inspectionModel.Value.Value != args.New)
        {
          WithLocalChange(() => inspectionModel.Value.Value = args.New);
        }
      }));
      inspectionModel.Value.Change.Advise(dialogLifetime, b =>
      {
          WithLocalChange(() => { myDispatcher.Queue(() => { boolSettingItem.Value.Value = b; }); });
      });


      return inspectionModel;
    }

    private InspectionModelBase TransformSeveritySettingItem(HighlightingSeveritySettingViewModel severitySettingItem, Lifetime dialogLifetime)
    {
	    // A severity setting gets a bound Severity together with the usual reset and enabled
	    // bindings, but it has no children and no extra value.
	    var inspectionModel = new InspectionSeveritySettingModel(MakeSeverity(severitySettingItem, dialogLifetime),
		    severitySettingItem.Title, severitySettingItem.Description);

      severitySettingItem.CanResetSeverity.Change.Advise_HasNew(dialogLifetime, args => myDispatcher.Queue(() => inspectionModel.CanResetSeverity.Value = args.New));
      inspectionModel.ResetSeverity.Advise(dialogLifetime, () => myDispatcher.Queue(() => severitySettingItem.ResetSeverity.Execute(null)));

      inspectionModel.IsEnabled.Value = severitySettingItem.IsEnabled.Value;
      severitySettingItem.IsEnabled.Change.Advise_HasNew(dialogLifetime, args => myDispatcher.Queue(() =>
      {
        if (inspectionModel.IsEnabled.Value != args.New)
        {
          WithLocalChange(() => inspectionModel.IsEnabled.Value = args.New);
        }
      }));
      inspectionModel.IsEnabled.Change.Advise(dialogLifetime, b =>
      {
        WithLocalChange(() => myDispatcher.Queue(() => { severitySettingItem.IsEnabled.Value = b.Value; }));
      });


      inspectionModel.CanResetSeverity.Value = severitySettingItem.CanResetSeverity.Value;

      return inspectionModel;
    }

    /// <summary>
    /// Builds a Severity with one option for each entry in the view model's SeverityOptions,
    /// holding the option's enum value as an int, its display text and its ARGB color. The selected
    /// value is then bound both ways as an int. For example, an enum value whose integer is 3 sets
    /// the model Value to 3, and a frontend choice of 2 is queued and cast back to the enum. The
    /// three cases build the same structure from each type's own options and value.
    /// </summary>
    private Severity MakeSeverity(SeverityElementViewModelBase item, Lifetime dialogLifetime)
    {
      switch (item)
      {
        case SeverityCompoundViewModel compoundItem:
	        var compoundSeverity = new Severity(compoundItem.SeverityOptions.Select(it =>
		        new SeverityElement(new EnumWithValue((int)it.Severity, it.Display), new RdColor(it.Color.A, it.Color.R, it.Color.G, it.Color.B))).ToList(), true);

	        // Set before the model-side handler is subscribed, so this first write does not queue
	        // a write back to the view model.
	        compoundSeverity.Value.Value = (int)compoundItem.SeverityValue.Value;

	        compoundSeverity.Value.Change.Advise(dialogLifetime, i =>
	        {
		        WithLocalChange(() => myDispatcher.Queue(() => { compoundItem.SeverityValue.Value = (JetBrains.MelbeTra.Feature.Services.Daemon.Severity)i; }));
	        });

	        compoundItem.SeverityValue.Change.Advise_HasNew(dialogLifetime, args => myDispatcher.Queue(() =>
	        {
		        // Both sides are compared as integers, so a view-model change that only repeats
		        // the current model value causes no write.
		        if (compoundSeverity.Value.Value != (int)args.New)
		        {
			        WithLocalChange(() => compoundSeverity.Value.Value = (int)args.New);
		        }
	        }));

	        return compoundSeverity;

        case SeverityViewModel singleItem:
	        var severity = new Severity(singleItem.SeverityOptions.Select(it =>
		        new SeverityElement(new EnumWithValue((int)it.Severity, it.Display), new RdColor(it.Color.A, it.Color.R, it.Color.G, it.Color.B))).ToList(), true);

	        severity.Value.Value = (int)singleItem.SeverityValue.Value;

	        severity.Value.Change.Advise(dialogLifetime, i =>
	        {
		        WithLocalChange(() => myDispatcher.Queue(() => { singleItem.SeverityValue.Value = (JetBrains.MelbeTra.Feature.Services.Daemon.Severity)i; }));
	        });

	        singleItem.SeverityValue.Change.Advise_HasNew(dialogLifetime, args => myDispatcher.Queue(() =>
	        {
		        if (severity.Value.Value != (int)args.New)
		        {
			        WithLocalChange(() => severity.Value.Value = (int)args.New);
		        }
	        }));
	        return severity;

        case HighlightingSeveritySettingViewModel severitySettingItem:
	        var settingSeverity = new Severity(severitySettingItem.SeverityOptions.Select(it =>
		        new SeverityElement(new EnumWithValue((int)it.Severity, it.Display), new RdColor(it.Color.A, it.Color.R, it.Color.G, it.Color.B))).ToList(), true);

	        settingSeverity.Value.Value = (int)severitySettingItem.SeverityValue.Value;

	        settingSeverity.Value.Change.Advise(dialogLifetime, i =>
	        {
		        WithLocalChange(() => myDispatcher.Queue(() => { severitySettingItem.SeverityValue.Value = (JetBrains.MelbeTra.Feature.Services.Daemon.Severity)i; }));
	        });

	        severitySettingItem.SeverityValue.Change.Advise_HasNew(dialogLifetime, args => myDispatcher.Queue(() =>
	        {
		        if (settingSeverity.Value.Value != (int)args.New)
		        {
			        WithLocalChange(() => settingSeverity.Value.Value = (int)args.New);
		        }
	        }));

	        return settingSeverity;

        // A HighlightingBoolSettingViewModel has no severity, so passing one here throws.
        default:
          throw new ArgumentException("Severity model element is of unsupported class");
      }
    }

    public int Priority => 0;

    /// <summary>
    /// Convert relies on this check, because its cast fails for any page that is not a
    /// CodeInspectionSeverityPage.
    /// </summary>
    public bool IsApplicable(IOptionsPage page)
    {
      return page is CodeInspectionSeverityPage;
    }

    /// <summary>
    /// The lifetime passed in becomes the dialog lifetime for every subscription in the tree, and
    /// all bindings are dropped when it ends. Each root item of the page becomes one root model.
    /// </summary>
    public OptionsPageContentBase Convert(Lifetime lifetime, IOptionsPage page)
    {
      var tmpPage = (page as CodeInspectionSeverityPage).NotNull("page as CodeInspectionSeverityPage");
      return new InspectionSeverityPageContent(new List<SeverityElement>(),
	      tmpPage.Items.ToList(it => TransformLanguageGroupItem(it, lifetime)));
    }

    public SearchableKeywords CollectKeywords(ISearchablePage page)
    {
      // For a page of the wrong type, this logs an assertion and returns empty keywords instead of
      // throwing.
      var sPage = page as CodeInspectionSeverityPage;
      if (sPage == null)
      {
        myLogger.LogAssertion($"Expected {typeof (CodeInspectionSeverityPage)}, got {page.GetType().FullName}");
        return new EmptyKeywords();
      }

      var groups = new List<Group>();
      foreach (var group in sPage.Items)
      {
        var keywords = new List<string>();
        // GetTreeKeywords walks the element tree through Title and InnerElements. Each keyword it
        // yields is expanded into the list by TraverseKeyword.
        foreach (var keyword in group.InnerElements.GetTreeKeywords(x => x.Title, x => x.InnerElements))
        {
          RiderSettingsUtil.TraverseKeyword(keyword, keywords);
        }

        // This same fixed extra keyword is appended to the list of every group.
        keywords.Add("iddqd");

        // Each root item becomes one searchable group, named by the root's title.
        groups.Add(new Group(group.Title, keywords));
      }
      return new GroupedSearchableKeywords(groups);
    }
  }
}
