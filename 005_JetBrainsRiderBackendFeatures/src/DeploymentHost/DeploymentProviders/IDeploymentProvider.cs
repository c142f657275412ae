/*
 * IsApplicable checks which deployment arguments a provider accepts; Deploy runs within a
 * deployment session and lifetime.
 */
using JetBrains.Lifetimes;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.DeploymentHost.DeploymentProviders;

public interface IDeploymentProvider
{
  bool IsApplicable(DeploymentArgsBase args);
  void Deploy(DeploymentArgsBase args, DeploymentSession deploymentSession, Lifetime lifetime);
}
