/*
 * Holds compile-time string constants for the product's technical and display names, a one-line
 * description, and two web addresses, which are identical here.
 */
namespace JetBrains.RiderFlow.BuildScript
{

   public static class RiderFlowConstants {
      public const string ProductTechnicalName = "RiderFlow";
      public const string ProductPresentableName = "RiderFlow";
      public const string ProductDetails = "Productivity tools for Unity";
      public const string ProductUrl = "https://www.product.example/ide/";
      public const string ProductUrlEvaluate = "https://www.product.example/ide/";
   }
}
