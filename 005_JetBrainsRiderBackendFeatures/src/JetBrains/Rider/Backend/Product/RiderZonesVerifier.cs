/*
 * Runs two start-up consistency checks when the shell component is constructed and reports
 * problems only through the logger. It registers license-dialog callbacks that log an error when
 * no allowed licensed entity has the Rider license type name; both callbacks return false. It also
 * logs an error when no running zone has IRiderFeatureZone as its interface type.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application;
using JetBrains.Application.Environment.RunsProducts;
using JetBrains.Application.License2;
using JetBrains.Lifetimes;
using JetBrains.Rider.Backend.Env;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Product;

[ShellComponent]
public class RiderZonesVerifier
{
  public RiderZonesVerifier(
    ILogger logger, Lifetime lifetime,
    ILicense2CheckComponent licenseCheckComponent,
    ProductConfigurations configurations)
  {
    licenseCheckComponent.RegisterShowLicenseDialogHandler(lifetime, args => false,
      model =>
      {
        IReadOnlyCollection<ILicensedEntity> enabledFeatures = model.AllowedEntities.Value;
        
        var licenseFqn = "JetBrains.Rider.Backend.Product.RiderLicenseEntity";
        // The comparison uses the runtime type's full-name string, so only a type with exactly
        // that namespace and name counts.
        var hasNoRiderLicenseEntity = enabledFeatures.All(p => p.GetType().FullName != licenseFqn);
        if(hasNoRiderLicenseEntity)
          logger.Error($"Unable to find `{licenseFqn}` among licenses: {enabledFeatures.ToStringWithCount(withDots:true)}");

        return false;
      });

    var riderFormZoneFqn = typeof(IRiderFeatureZone).FullName;
    // Only an exact interface-type match counts; a zone whose interface merely derives from
    // IRiderFeatureZone is not accepted.
    var hasRiderFeatureZone = configurations.RunningZones.Any(z => z.ZoneInterfaceType.Equals(typeof(IRiderFeatureZone)));
    if (!hasRiderFeatureZone)
    {
      logger.Error($"Zone `{riderFormZoneFqn}` isn't composed.");
    }
  }
}
