/*
 * Shows a generate dialog for a generator workflow through the protocol model and writes the
 * user's choices back into the workflow context. Execute builds a window model from the context's
 * provided elements and options, publishes it on GenerateWindow, and runs the dispatcher while the
 * window is shown. MakeElements turns each element and its grouping objects into indexed models
 * and wires up reordering, enabling and description requests. MakeOptions copies option edits into
 * the options straight away. RegenerateInput rebuilds context.InputElements from the enabled
 * models in their current order. Each Execute starts a new window lifetime, which ends the
 * previous window's subscriptions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.Progress;
using JetBrains.Application.Settings;
using JetBrains.Application.UI.Controls.TreeView;
using JetBrains.Application.UI.Controls.Utils;
using JetBrains.Application.UI.Help;
using JetBrains.Application.UI.TreeModels;
using JetBrains.Application.UI.Validation;
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.IDE.UI;
using JetBrains.IDE.UI.Extensions;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Impl;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.Refactorings;
using JetBrains.MelbeTra.Feature.Services.Descriptions;
using JetBrains.MelbeTra.Feature.Services.Generate;
using JetBrains.MelbeTra.Feature.Services.Generate.ViewModel;
using JetBrains.MelbeTra.Feature.Services.Generate.ViewProvider;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.UI.RichText;
using JetBrains.Util;
using JetBrains.Util.Logging;
using JetBrains.Util.Special;

namespace JetBrains.Rider.Backend.Features.Generate
{
  [SolutionComponent]
  public class RiderGenerateExecutor
  {
    private static readonly ILogger ourLogger = Logger.GetLogger(typeof(RiderGenerateExecutor));
    private readonly GenerateViewProviderModel myProtocolModel;
    /// <summary>
    /// Each Next() terminates the previously issued lifetime, so only the latest window's handlers
    /// stay subscribed.
    /// </summary>
    private readonly SequentialLifetimes mySequentialLifetimes;
    private readonly IconHostBase myIconHost;
    /// <summary>
    /// A bare node with no parent or data. It is passed to every presenter.UpdateItem call in place
    /// of a tree node.
    /// </summary>
    private readonly TreeModelNode myNodeStub;
    private readonly IDeclaredElementDescriptionPresenter myDescriptionPresenter;

    private readonly ShellRdDispatcher myRdDispatcher;

    public RiderGenerateExecutor(Lifetime lifetime, ISolution solution, IconHostBase iconHostBase,
      IDeclaredElementDescriptionPresenter descriptionPresenter, ShellRdDispatcher rdDispatcher)
    {
      myProtocolModel = solution.GetProtocolSolution().GetGenerateViewProviderModel();
      myIconHost = iconHostBase;
      myDescriptionPresenter = descriptionPresenter;
      myRdDispatcher = rdDispatcher;
      mySequentialLifetimes = new SequentialLifetimes(lifetime);
      myNodeStub = new TreeModelNodeBase(null, null, null);
    }

    public void Execute(IGeneratorWorkflow workflow, IGenerateViewInfo info)
    {
      var windowLifetime = mySequentialLifetimes.Next();

      // MakeElements fills this list, and element models refer to its entries by index. It is
      // therefore complete before the window model is built.
      var groupingObjects = new List<GenerateWindowGroupingObjectModel>();

      var presenter = new GenerateTreeModelPresenter(workflow.Context.PresentationLanguage,
        workflow.Context.ProvidedElements);

      var elements = MakeElements(workflow.Context.ProvidedElements, windowLifetime, groupingObjects, workflow.Context, presenter);
      // The four grouping flags come from GroupingBehavior. ByTypeAndCategory yields true, false,
      // true, false, and Flat yields false, false, false, true. The next flag is true when any
      // provided element is a GeneratorDeclaredElement.
      var model = new GenerateWindowModel(info.WindowTitle, info.Description,
        myIconHost.Transform(info.Icon),
        info.GroupingBehavior == GeneratorGroupingBehavior.ByTypeAndCategory ||
        info.GroupingBehavior == GeneratorGroupingBehavior.ByTypeAndCategoryAndMemberType,
        info.GroupingBehavior == GeneratorGroupingBehavior.ByCategory,
        info.GroupingBehavior != GeneratorGroupingBehavior.Flat,
        info.GroupingBehavior == GeneratorGroupingBehavior.Flat,
        workflow.Context.ProvidedElements.Any(it => it is GeneratorDeclaredElement), elements, groupingObjects,
        MakeOptions(workflow.Context.Options, windowLifetime));

      // Generation runs under a read lock and is timed in the log. The finally block clears the
      // window even if Generate throws.
      model.OkClicked.Advise(windowLifetime, () =>
      {
        try
        {
          using (ourLogger.StopwatchCookie("Execute"))
            using (ReadLockCookie.Create())
              workflow.Generate(info.WindowTitle, NullProgressIndicator.Instance);
        }
        finally
        {
          myProtocolModel.GenerateWindow.Value = null;
        }
      });
      
      // Cancel only clears the window and does not call Generate. Option edits already written
      // back into the options stay as they are.
      model.CancelClicked.Advise(windowLifetime, () =>
      {
        myProtocolModel.GenerateWindow.Value = null;
      });

      // Setting the value publishes the window. ViewNotNull hands the callback a lifetime that
      // ends when the value is cleared or replaced, or when windowLifetime ends. RunWhile keeps
      // running the dispatcher until then.
      myProtocolModel.GenerateWindow.Value = model;
      myProtocolModel.GenerateWindow.ViewNotNull(windowLifetime, (lt, windowModel) =>
      {
        myRdDispatcher.RunWhile(() => !lt.IsTerminated);
      });
    }

    private List<GenerateWindowOptionModel> MakeOptions(IList<IGeneratorOption> options, Lifetime lifetime)
    {
      // Each option is mapped by its Kind and starts with the option's current value. Window edits
      // are written back to the option immediately, not on OK. An unknown Kind throws
      // ArgumentOutOfRangeException.
      return options.ToList<IGeneratorOption, GenerateWindowOptionModel>(item =>
      {
        switch (item.Kind)
        {
          case GeneratorOptionKind.Boolean:
            var booleanOption = (GeneratorOptionBoolean) item;
            var windowModel = new GenerateWindowBoolOptionModel(item.Title)
              {Value = {Value = booleanOption.BooleanValue}};
            windowModel.Value.Advise(lifetime, b => booleanOption.BooleanValue = b);
            return windowModel;

          case GeneratorOptionKind.Enum:
            var combo = new GenerateWindowComboOptionModel(item.GetPossibleValues().ToList(x => x), item.Title)
              {Value = {Value = item.Value}};
            combo.Value.Advise(lifetime, s => { item.Value = s; });
            return combo;

          case GeneratorOptionKind.TextBox:
            var textModel = new GenerateWindowTextOptionModel(item.Title) {Value = {Value = item.Value}};
            textModel.Value.Advise(lifetime, s => { item.Value = s; });
            return textModel;

          default:
            throw new ArgumentOutOfRangeException();
        }
      });
    }

    private List<GenerateWindowElementModel> MakeElements(IList<IGeneratorElement> providedElements,
      Lifetime lifetime, List<GenerateWindowGroupingObjectModel> groupingObjects, IGeneratorContext context, GenerateTreeModelPresenter presenter)
    {
      // Maps each distinct grouping object to its index in groupingObjects, so a group shared by
      // several elements gets a single model. Keys are compared with the objects' own equality.
      var convertedGroupingObjects = new Dictionary<object, int>();
      var convertedElements = new List<GenerateWindowElementModel>();
      var convertedToOriginalMap = new Dictionary<GenerateWindowElementModel, IGeneratorElement>();

      for (var index = 0; index < providedElements.Count; index++)
      {
        var element = providedElements[index];
        
        List<object> groupingObject;
        var indices = new List<int>();

        var reading = element.GetGroupingObject();

        // A CascadeGroup contributes each of its groups, and any other value contributes itself.
        // Null entries are skipped, so an element with a null grouping object gets empty indices.
        // For example, A in G1 followed by B in cascade (G1, G2) gives A [0] and B [0, 1].
        if (reading is CascadeGroup cascade)
        {
          groupingObject = cascade.Groups.Cast<object>().ToList();
        }
        else
        {
          groupingObject = new List<object> {reading};
        }

        foreach (var o in groupingObject)
        {
          if (o == null)
          {
            continue;
          }

          if (!convertedGroupingObjects.ContainsKey(o))
          {
            var presentableItem = MakeGroupingModel(o, presenter);
            groupingObjects.Add(presentableItem);
            convertedGroupingObjects[o] = groupingObjects.Count - 1;
          }

          indices.Add(convertedGroupingObjects[o]);
        }

        var item = new PresentableItem();
        var state = new PresentationState();
        // The presenter fills in the item's text and images. The next line takes the first image,
        // so at least one image is expected.
        presenter.UpdateItem(element, myNodeStub, item, state);


        var model = new GenerateWindowElementModel(item.RichText.Text,
          myIconHost.Transform(item.Images.First().Icon),
         indices);
        // An element starts enabled only if it is already among the context's input elements. Its
        // index is its position in the provided list.
        model.Enabled.Value = context.InputElements.Contains(element);
        model.IndexInList.Value = index;
        
        // After two neighbours are swapped, the input is rebuilt, so the order of InputElements
        // follows the window's order.
        model.MoveDown.Advise(lifetime, () =>
        {
          ModifyIndex(convertedElements, model, 1);
          RegenerateInput(context, convertedElements, convertedToOriginalMap);
        });

        model.MoveUp.Advise(lifetime, () =>
        {
          ModifyIndex(convertedElements, model, -1);
          RegenerateInput(context, convertedElements, convertedToOriginalMap);
        });

        if (element is GeneratorDeclaredElement declaredElementElement)
        {
          model.Description.Value = null;
          // The description is computed only when the frontend asks with true, and a false request
          // is ignored. Description stays null until then. Elements that are not declared elements
          // get an empty list at once.
          model.RequestDescription.Advise(lifetime, (b) =>
          {
            if (!b)
            {
              return;
            }
            var richTextBlock = myDescriptionPresenter.GetDeclaredElementDescription(
              declaredElementElement.DeclaredElement, DeclaredElementDescriptionStyle.SUMMARY_STYLE, null, null);
            model.Description.Value = richTextBlock == null
              ? new List<RichTextModel>()
              : richTextBlock.Lines.ToList(it => it.IMPORTANT_TODO().ToModelRichText());
          });
        }
        else
        {
          model.Description.Value = new List<RichTextModel>();
        }

        convertedElements.Add(model);
        convertedToOriginalMap[model] = element;
      }

      // Enabled is subscribed only after the loop, so the list and the map are complete whenever a
      // handler runs, including any call made at subscription time.
      foreach (var model in convertedElements)
      {
       model.Enabled.Advise(lifetime, b =>
        {
          RegenerateInput(context, convertedElements, convertedToOriginalMap);
        });
      }

      // A copy is returned, so later swaps in convertedElements do not reorder the list handed to
      // the window model.
      return convertedElements.ToList();
    }

    private void RegenerateInput(IGeneratorContext context, List<GenerateWindowElementModel> convertedElements,
      Dictionary<GenerateWindowElementModel, IGeneratorElement> convertedToOriginalMap)
    {
      // Input elements that are not among the provided elements are kept at the front. Enabled
      // models are then appended in list order. For example, input [X, B] with the list reordered
      // to [B, A] and both enabled becomes [X, B, A].
      var oldItems =
        new List<IGeneratorElement>(context.InputElements.Where(elem => !context.ProvidedElements.Contains(elem)));
      context.InputElements.Clear();
      context.InputElements.AddRange(oldItems);
      foreach (var model in convertedElements)
      {
        if (model.Enabled.Value)
        {
          context.InputElements.Add(convertedToOriginalMap[model]);
        }
      }
    }

    /// <summary>
    /// Swaps the model with the neighbour at oldIndex + diff and updates both IndexInList values.
    /// With [A, B, C], moving B down gives [A, C, B]. Moving C down would reach index 3, which
    /// equals Count, so nothing changes.
    /// </summary>
    private void ModifyIndex(List<GenerateWindowElementModel> convertedElements, GenerateWindowElementModel model, int diff)
    {
      var oldIndex = model.IndexInList.Value;
      if (oldIndex + diff < 0 || oldIndex + diff >= convertedElements.Count)
      {
        return;
      }

      model.IndexInList.Value = model.IndexInList.Value + diff;
      convertedElements[oldIndex] = convertedElements[model.IndexInList.Value];
      convertedElements[oldIndex].IndexInList.Value = oldIndex;
      convertedElements[model.IndexInList.Value] = model;
    }

    private GenerateWindowGroupingObjectModel MakeGroupingModel(object o, GenerateTreeModelPresenter presenter)
    {
      var item = new PresentableItem();
      var state = new PresentationState();
      presenter.UpdateItem(o, myNodeStub, item, state);
      // The grouping model takes its text and its first icon from the presenter. With no images,
      // the icon is null.
      return new GenerateWindowGroupingObjectModel(item.RichText.Text,
        item.Images.FirstOrDefault().IfNotNull(it => myIconHost.Transform(it.Icon)));
    }
  }
}
