/*
 * Loads a storyboard XML file and returns one model per distinct customClass value found on any
 * element, using the element's tag name as the base name. The models carry only names, with no
 * outlets or actions read here. If the file cannot be loaded or parsed, the error is reported to
 * output and an empty list is returned.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.XPath;
using JetBrains.Annotations;
using JetBrains.Application.I18n;
using JetBrains.Rider.Backend.Features.Xamarin.XCode.TypeSystem;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Xamarin.XCode.TypeInterop.Storyboard
{
  public class StoryboardParser
  {
    [NotNull] private readonly VirtualFileSystemPath myStoryboardFile;

    public StoryboardParser([NotNull] VirtualFileSystemPath storyboardFile)
    {
      myStoryboardFile = storyboardFile;
    }

    [NotNull]
    public IEnumerable<NSObjectTypeModel> Read([NotNull] XCodeOutput output)
    {
      XPathNavigator storyboard;
      try
      {
        // DTDs are ignored and no resolver is set, so external resources referenced by the
        // document are not loaded.
        var settings = new XmlReaderSettings {DtdProcessing = DtdProcessing.Ignore, XmlResolver = null};
        using (var xmlReader = XmlReader.Create(myStoryboardFile.FileAccessPath, settings))
          storyboard = new XPathDocument(xmlReader).CreateNavigator();
      }
      catch (Exception e)
      {
        output.Error(Strings.UnableToParseTheStoryboardFile__Text.Format(e.Message.NON_LOCALIZABLE()));
        return EmptyList<NSObjectTypeModel>.Instance;
      }

      var result = new List<NSObjectTypeModel>();
      var processedClasses = new HashSet<string>();
      var expression = storyboard.Compile("//*[@customClass]");
      foreach (XPathNavigator item in storyboard.Select(expression))
      {
        if (item.NodeType == XPathNodeType.Element)
        {
          var sc = item.GetAttribute("customClass", string.Empty);
          // A class used by several elements yields one model, taken from the first such element
          // in document order. For example, <viewController customClass="MainController"> gives
          // the model MainController with base name viewController.
          if (!sc.IsNullOrEmpty() && !processedClasses.Contains(sc))
          {
            processedClasses.Add(sc);
            var model = new NSObjectTypeModel(new NSTypeName(sc), new NSTypeName(item.Name));
            result.Add(model);
          }
        }
      }

      return result;
    }
  }
}
