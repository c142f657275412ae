/*
 * Apple project info for iOS, watchOS and tvOS projects. It maps storyboard element tags to
 * UIKit-family type names, lists the frameworks, and chooses the SDK root from the project kind.
 * The nested provider creates it for those three kinds and returns null for all others.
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

public class IPhoneProjectInfo : AppleProjectInfo
{
  /// <summary>
  /// Maps a storyboard XML element name to the full name of the managed type it creates. Lookup
  /// uses the default, case-sensitive comparer. Some tags share a type: "glanceController" and
  /// "controller" both give WatchKit.WKInterfaceController, and "view" and "containerView" both
  /// give UIKit.UIView.
  /// </summary>
  private static readonly Dictionary<string, string> ourStoryboardTypeMapping = new()
  {
    // see https://developer.xamarin.com/guides/ios/user_interface/creating-a-user-interface-xcode/introduction_to_storyboards/
    {"viewController", "UIKit.UIViewController"},
    {"tableViewController", "UIKit.UITableViewController"},
    {"collectionViewController", "UIKit.UICollectionViewController"},
    {"navigationController", "UIKit.UINavigationController"},
    {"splitViewController", "UIKit.UISplitViewController"},
    {"tabBarController", "UIKit.UITabBarController"},
    {"pageViewController", "UIKit.UIPageViewController"},
    {"glkViewController", "GLKit.GLKViewController"},
    {"notificationController", "WatchKit.WKUserNotificationInterfaceController"},
    {"glanceController", "WatchKit.WKInterfaceController"},
    {"controller", "WatchKit.WKInterfaceController"},
    {"label", "UIKit.UILabel"},
    {"button", "UIKit.UIButton"},
    {"segmentedControl", "UIKit.UISegmentedControl"},
    {"textField", "UIKit.UITextField"},
    {"slider", "UIKit.UISlider"},
    {"switch", "UIKit.UISwitch"},
    {"activityIndicatorView", "UIKit.UIActivityIndicatorView"},
    {"progressView", "UIKit.UIProgressView"},
    {"pageControl", "UIKit.UIPageControl"},
    {"stepper", "UIKit.UIStepper"},
    {"tableView", "UIKit.UITableView"},
    {"tableViewCell", "UIKit.UITableViewCell"},
    {"collectionView", "UIKit.UICollectionView"},
    {"collectionViewCell", "UIKit.UICollectionViewCell"},
    {"collectionReusableView", "UIKit.UICollectionReusableView"},
    {"imageView", "UIKit.UIImageView"},
    {"textView", "UIKit.UITextView"},
    {"webView", "UIKit.UIWebView"},
    {"mapView", "MapKit.MKMapView"},
    {"scrollView", "UIKit.UIScrollView"},
    {"datePicker", "UIKit.UIDatePicker"},
    {"pickerView", "UIKit.UIPickerView"},
    {"adBannerView", "iAd.ADBannerView"},
    {"glkView", "GLKit.GLKView"},
    {"tapGestureRecognizer", "UIKit.UITapGestureRecognizer"},
    {"pinchGestureRecognizer", "UIKit.UIPinchGestureRecognizer"},
    {"rotationGestureRecognizer", "UIKit.UIRotationGestureRecognizer"},
    {"swipeGestureRecognizer", "UIKit.UISwipeGestureRecognizer"},
    {"panGestureRecognizer", "UIKit.UIPanGestureRecognizer"},
    {"pongPressGestureRecognizer", "UIKit.UILongPressGestureRecognizer"},

    // see https://developer.xamarin.com/guides/ios/user_interface/introduction-to-storyboards-with-xamarin-studio/
    {"view", "UIKit.UIView"},
    {"containerView", "UIKit.UIView"},
    {"navigationBar", "UIKit.UINavigationBar"},
    {"navigationItem", "UIKit.UINavigationItem"},
    {"barButtonItem", "UIKit.UIBarButtonItem"},
    {"searchBar", "UIKit.UISearchBar"},
    {"toolbar", "UIKit.UIToolBar"},
    {"tabBar", "UIKit.UITabBar"},
    {"tabBarItem", "UIKit.UITabBarItem"},
    {"segue", "UIKit.UIStoryboardSegue"},
  };

  public IPhoneProjectInfo([NotNull] IProject project, [CanBeNull] TargetFrameworkId targetFrameworkId) : base(project, targetFrameworkId)
  {
  }

  /// <summary>
  /// Builds a new list on each get. There are four frameworks, and a watchOS project adds WatchKit
  /// for five.
  /// </summary>
  public override IReadOnlyCollection<string> KnownFrameworks
  {
    get
    {
      var frameworks = new List<string> {
        "UIKit",
        "MapKit",
        "Foundation",
        "CoreGraphics"
      };
      if ( Project.IsXamarinWatchOS())
        frameworks.Add("WatchKit");
      return frameworks;      
    }
  }

  /// <summary>
  /// watchOS is tested before tvOS. Any other project, including plain iOS, falls through to
  /// "iphoneos".
  /// </summary>
  public override string SDKRoot {
    get {
      if (Project.IsXamarinWatchOS())
        return "watchos";
      if (Project.IsXamarinTVOS())
        return "appletvos";
      return "iphoneos";
    }
  }

  public override string? GetTypeFromStoryboardTagName(string tagName)
  {
    // Returns null for tags not in the table; for example, "window" appears only in the Mac
    // mapping.
    return ourStoryboardTypeMapping.GetValueSafe(tagName);
  }

  [ShellComponent]
  public class Provider : IAppleProjectInfoProvider
  {
    /// <summary>
    /// Returning null for non-iOS, watchOS or tvOS projects lets AppleProjectInfoProvider skip this
    /// provider. A project that matched here and also matched another provider would make its
    /// Single call throw.
    /// </summary>
    public AppleProjectInfo? TryGetAppleProjectInfo(IProject project, TargetFrameworkId? targetFrameworkId)
    {
      if (project.IsXamarinIOS() || project.IsXamarinWatchOS() || project.IsXamarinTVOS())
        return new IPhoneProjectInfo(project, targetFrameworkId);

      return null;
    }
  }
}
