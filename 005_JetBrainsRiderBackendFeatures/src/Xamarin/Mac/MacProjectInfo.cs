/*
 * Apple project info for Xamarin.Mac projects. Storyboard tags map to AppKit type names, the
 * framework list is fixed, and the SDK root is always "macosx". The nested provider builds an
 * instance only for Xamarin.Mac projects, so the shared lookup can pick between this and the
 * iOS-family info.
 */
#nullable enable
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Features.ProjectModel.Xamarin;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.Rider.Backend.Features.Xamarin.Mac;

public class MacProjectInfo : AppleProjectInfo
{
  /// <summary>
  /// Maps AppKit storyboard tags to full managed type names, using the default case-sensitive
  /// lookup. Several tags share a type: both split view controller variants give
  /// NSSplitViewController. "view", "containerView" and "customView" all give NSView. "mapView"
  /// resolves to MapKit rather than AppKit.
  /// </summary>
  private static readonly Dictionary<string, string> ourStoryboardTypeMapping = new()
  {
    // see https://developer.xamarin.com/guides/mac/user_interface/introduction-to-storyboards-with-xamarin-studio/
    {"viewController", "AppKit.NSViewController"},
    {"windowController", "AppKit.NSWindowController"},
    {"pageController", "AppKit.NSPageController"},
    {"verticalSplitViewController", "AppKit.NSSplitViewController"},
    {"horizontalSplitViewController", "AppKit.NSSplitViewController"},
    {"tabViewController", "AppKit.NSTabViewController"},
    {"objectController", "AppKit.NSObjectController"},
    {"arrayController", "AppKit.NSArrayController"},
    {"dictionaryController", "AppKit.NSDictionaryController"},
    {"treeController", "AppKit.NSTreeController"},
    {"userDefaultController", "AppKit.NSUserDefaultController"},
    {"textFinder", "AppKit.NSTextFinder"},
    {"button", "AppKit.NSButton"},
    {"popUpButton", "AppKit.NSPopUpButton"},
    {"label", "AppKit.NSLabel"},
    {"textField", "AppKit.NSTextField"},
    {"searchField", "AppKit.NSSearchField"},
    {"comboBox", "AppKit.NSComboBox"},
    {"segmentedControl", "AppKit.NSSegmentedControl"},
    {"slider", "AppKit.NSSlider"},
    {"levelIndicator", "AppKit.NSLevelIndicator"},
    {"progressIndicator", "AppKit.NSProgressIndicator"},
    {"stepper", "AppKit.NSStepper"},
    {"colorWell", "AppKit.NSColorWell"},
    {"radioGroup", "AppKit.NSMatrix"},
    {"window", "AppKit.NSWindow"},
    {"datePicker", "AppKit.NSDatePicker"},
    {"tableView", "AppKit.NSTableView"},
    {"tableViewCell", "AppKit.NSTableViewCell"},
    {"collectionView", "AppKit.NSCollectionView"},
    {"collectionViewCell", "AppKit.NSCollectionViewCell"},
    {"collectionViewItem", "AppKit.NSCollectionViewItem"},
    {"imageView", "AppKit.NSImageView"},
    {"textView", "AppKit.NSTextView"},
    {"webView", "AppKit.WebView"},
    {"mapView", "MapKit.MKMapView"},
    {"view", "AppKit.NSView"},
    {"containerView", "AppKit.NSView"},
    {"customView", "AppKit.NSView"},
    {"scrollView", "AppKit.NSScrollView"},
    {"form", "AppKit.NSForm"},
    {"clickGestureRecognizer", "AppKit.NSClickGestureRecognizer"},
    {"magnificationGestureRecognizer", "AppKit.NSMagnificationGestureRecognizer"},
    {"panGestureRecognizer", "AppKit.NSPanGestureRecognizer"},
    {"pressGestureRecognizer", "AppKit.NSPressGestureRecognizer"},
    {"rotationGestureRecognizer", "AppKit.NSRotationGestureRecognizer"}
  };

  public MacProjectInfo([NotNull] IProject project, [CanBeNull] TargetFrameworkId targetFrameworkId) : base(project, targetFrameworkId)
  {
  }

  /// <summary>
  /// Unlike the iOS info, this list does not depend on the project. A new two-element array is
  /// built on each get.
  /// </summary>
  public override IReadOnlyCollection<string> KnownFrameworks {
    get {
      return new[] {
        "Cocoa",
        "Foundation",
      };      
    }
  }

  public override string SDKRoot => "macosx";

  public override string? GetTypeFromStoryboardTagName(string tagName)
  {
    // Tags absent from the Mac table give null. For example, "segue" is absent here although the
    // iOS table has it.
    return ourStoryboardTypeMapping.GetValueSafe(tagName);
  }

  [ShellComponent]
  public class Provider : IAppleProjectInfoProvider
  {
    /// <summary>
    /// Matches only Xamarin.Mac projects and returns null otherwise. Its condition must not overlap
    /// with the iOS-family provider, or the shared Single lookup throws.
    /// </summary>
    public AppleProjectInfo? TryGetAppleProjectInfo(IProject project, TargetFrameworkId? targetFrameworkId)
    {
      if (project.IsXamarinMac())
        return new MacProjectInfo(project, targetFrameworkId);

      return null;
    }
  }
}
