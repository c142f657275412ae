/*
 * Keeps source-link credentials in the frontend's credential storage through the shell protocol
 * model. Get and set build the same key from the auth URI and call the model's GetCredentials or
 * SetCredentials tasks. A missing stored value maps to SourceLinkCredentials.Unsuccess.
 */
using System;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.IDE.UI;
using JetBrains.Lifetimes;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Backend.Features.Notifications;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using JetBrains.Symbols.SourceLinks;
using JetBrains.Threading;

namespace JetBrains.Rider.Backend.Features.SourceLink
{
  [ShellComponent(Instantiation.ReadonlyDemandAnyThreadSafe)]
  public class RiderSourceLinkCredentialManagerStore : ISourceLinkCredentialStore, ISourceLinkCredentialProvider
  {
    private readonly RdShellModel myShellModel;

    /// <summary>
    /// A fixed priority of 0 for ordering among credential providers.
    /// </summary>
    public int Priority => 0;

    public RiderSourceLinkCredentialManagerStore(RdShellModel shellModel, IDialogHost dialogHost)
    {
      myShellModel = shellModel;
    }

    public async Task<SourceLinkCredentials> GetAsync(Lifetime lifetime, Uri authUri)
    {
      var key = GetCredentialsKey(authUri);

      // The continuation runs on SynchronousScheduler, and ConfigureAwait(false) keeps it off the
      // captured context.
      var res = await myShellModel.GetCredentials.Start(lifetime, key, SynchronousScheduler.Instance).AsTask().ConfigureAwait(false);
      // A null response and a null value both end as Unsuccess. GetResult repeats the null check.
      return res != null ? GetResult(res) : SourceLinkCredentials.Unsuccess;
    }

    public async Task<bool> SetAsync(Lifetime lifetime, Uri authUri, SourceLinkCredentials credentials)
    {
      var key = GetCredentialsKey(authUri);

      // Username and password are asserted non-null. The password is wrapped in an RdSecureString
      // before crossing the protocol.
      var password = credentials.Password.NotNull("password != null");
      var cred = new CredentialsValue(credentials.UserName.NotNull("userName != null"), new RdSecureString(password));
      var value = new RdCredentials(key, cred);
      await myShellModel.SetCredentials.Start(lifetime, value).AsTask().ConfigureAwait(false);
      // Returns true only after the frontend call completes. A failed call surfaces from the await
      // instead.
      return true;
    }

    private static SourceLinkCredentials GetResult([CanBeNull] CredentialsValue result)
    {
      if (result == null) 
        return SourceLinkCredentials.Unsuccess;
      return new SourceLinkCredentials(result.Username, result.Password.Contents);
    }

    private static CredentialsKey GetCredentialsKey(Uri uri)
    {
      // The key name is the URI's string form with "+token" appended, paired with the fixed
      // "Symbols_SourceLink" part. The same URI therefore always maps to the same entry.
      return new CredentialsKey($"{uri}+token", "Symbols_SourceLink");
    }
  }
}
