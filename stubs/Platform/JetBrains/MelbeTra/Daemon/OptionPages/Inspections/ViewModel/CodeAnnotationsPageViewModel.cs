// Stand-in for the vendor platform's CodeAnnotationsPageViewModel: the code annotations page's texts,
// its namespaces of annotations and the default one, how copied annotations are made (internal,
// conditional) and propagated, and the commands that copy the annotations' code and show their package.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;

namespace JetBrains.MelbeTra.Daemon.OptionPages.Inspections.ViewModel
{
  public class CodeAnnotationsPageViewModel
  {
    public CodeAnnotationsPageViewModel(Lifetime lifetime, IEnumerable<AnnotationNamespaceViewModel> annotationNamespaces, ICommand copyCommand, ICommand showPackageCommand)
    {
      AnnotationNamespaces = annotationNamespaces.ToList();
      CopyCommand = copyCommand;
      ShowPackageCommand = showPackageCommand;
      DefaultAnnotationNamespaceProperty = new Property<string>(lifetime, "DefaultAnnotationNamespace");
      PropagateAnnotationsProperty = new Property<bool>(lifetime, "PropagateAnnotations");
    }

    public JetBrains.UI.RichText.RichText GeneralAnnotationsText { get; set; } = new JetBrains.UI.RichText.RichText();
    public string AnnotationPackageText { get; set; } = string.Empty;
    public string AnnotationSourceText { get; set; } = string.Empty;
    public JetBrains.UI.RichText.RichText CustomNamespaceText { get; set; } = new JetBrains.UI.RichText.RichText();
    public string CopyAnnotationsText { get; set; } = string.Empty;
    public string PropagateAnnotationsText { get; set; } = string.Empty;
    public string DefaultAnnotationNamespaceText { get; set; } = string.Empty;
    public IReadOnlyList<AnnotationNamespaceViewModel> AnnotationNamespaces { get; }
    public IEnumerable<string> AnnotationNamespaceNames => AnnotationNamespaces.Select(ns => ns.Name);
    public IProperty<string> DefaultAnnotationNamespaceProperty { get; }
    public IProperty<bool> PropagateAnnotationsProperty { get; }
    public bool MakeAnnotationsInternal { get; set; }
    public bool MakeAnnotationsConditional { get; set; }
    public ICommand CopyCommand { get; }
    public ICommand ShowPackageCommand { get; }
  }
}
