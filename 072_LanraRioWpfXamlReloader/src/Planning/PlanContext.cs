using LanraRio.Wpf.XamlReloader.Matching;
using LanraRio.Wpf.XamlReloader.Parsing;
using LanraRio.Wpf.XamlReloader.Problems;

namespace LanraRio.Wpf.XamlReloader.Planning;

/// <summary>
/// What expanders and generators see while a plan is built: the live elements matched to the old
/// markup, both models, and the bag that collects problems instead of throwing.
/// </summary>
public record PlanContext(
  LiveElementIndex LiveIndex,
  XamlModel PrevModel,
  XamlModel NextModel,
  ProblemBag Problems);
