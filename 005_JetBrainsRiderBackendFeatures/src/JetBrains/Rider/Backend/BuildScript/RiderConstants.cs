/*
 * Identity strings kept as compile-time constants in two classes: presentable names, a tagline,
 * and product, evaluation and help addresses.
 */
namespace JetBrains.Rider.Backend.BuildScript;

public static class CLionConstants {
  public const string ProductPresentableName = "CLion";
  public const string ProductUrl = "https://www.vendor.example/clion/";
  public const string ProductUrlEvaluate = "https://www.vendor.example/clion/";
  public const string HelpUrl = "https://www.vendor.example/help/clion";
}

/// <summary>
/// Unlike the class above, this one also carries a technical name and a product details line.
/// </summary>
public static class RiderConstants {
  public const string ProductTechnicalName = "Rider";
  public const string ProductPresentableName = "Rider";
  public const string ProductDetails = "Fast & powerful, cross-platform .NET IDE";
  public const string ProductUrl = "https://www.vendor.example/rider/";
  public const string ProductUrlEvaluate = "https://www.vendor.example/rider/";
  public const string HelpUrl = "https://www.vendor.example/help/rider";
}
