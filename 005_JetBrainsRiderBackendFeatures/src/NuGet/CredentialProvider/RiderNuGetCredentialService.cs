/*
 * Answers NuGet credential requests for a feed by asking each registered credential provider in
 * turn, and returns the first successful credentials. A static semaphore lets only one request run
 * at a time. Several caches share one "providerId_uri" key: a cache of provider responses, a cache
 * of prompts the user canceled, a static retry flag set, and a short-lived cache for credentials
 * that come from the environment. Successful credentials from providers other than the front-end
 * one are sent to the front end over the Rd protocol. The front-end provider forwards each request
 * over Rd and turns the reply into a NuGet credential status.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel.NuGet.Credentials;
using JetBrains.ProjectModel.NuGet.Logging;
using JetBrains.ProjectModel.NuGet.Shell;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using NuGet.Configuration;
using NuGet.Credentials;
using JetBrains.Util;
using JetBrains.Util.Logging;
using NuGetHost = JetBrains.ProjectModel.NuGet.Shell.NuGetHost;

// MelbeTra disable once CheckNamespace

namespace JetBrains.Rider.Backend.Features.NuGet.CredentialProvider
{
  /// <summary>
  /// Registers two callbacks on the manager. One clears the retry flags and the other forgets
  /// canceled prompts for a feed. Dispose detaches both.
  /// </summary>
  internal sealed class RiderNuGetCredentialService : ICredentialService, ITrackCredentialServiceSuccess, IDisposable
  {
    private Lifetime myLifetime;

    /// <summary>
    /// Static, so every instance shares one slot. Two feeds asked for at once are handled one after
    /// the other, even across services.
    /// </summary>
    private static readonly SemaphoreSlim ourProviderSemaphore = new(1, 1);

    // Timeout must be longer than NuGet's own timeouts, otherwise we cancel waiting, and this causes
    // NuGet to retry, which prompts the user to enter credentials again
    private static readonly RpcTimeouts ourTimeouts = new(TimeSpan.FromMinutes(10), TimeSpan.FromMinutes(10));

    [NotNull] private readonly IShellLocks myLocks;

    [NotNull] private RdNuGetHost myRdNuGetHost;
    [NotNull] private RiderNuGetManager myRdNuGetManager;
    [NotNull] private NuGetHost myNuGetHost;

    // Cancellation cache is mapping a provider and uri to canceled prompt,
    // subsequent requests don't hit the front-end if the user already denied once
    [NotNull] private readonly ConcurrentDictionary<string, bool> myCancellationCache = [];

    // Feed credentials cache uri+providerId to response message from previous providers
    [NotNull] private readonly ConcurrentDictionary<string, CredentialResponse> myProviderCredentialCache = [];

    /// <summary>
    /// Static and keyed "providerId_uri". A true value makes the next request for that pair a
    /// retry, which evicts that pair's cached response.
    /// </summary>
    private static readonly ConcurrentDictionary<string, bool> ourRetryCache = [];

    [NotNull] private readonly ICredentialProvider[] myCredentialProviders;

    /// <summary>
    /// Holds only environment-sourced front-end credentials, each stamped with the time it was
    /// stored. A retry reuses them for two minutes.
    /// </summary>
    private readonly ConcurrentDictionary<Uri, Tuple<ICredentials, DateTime>> myCredentialsTimedCache = [];

    public RiderNuGetCredentialService(Lifetime lifetime, [NotNull] IShellLocks locks, [NotNull] RdNuGetHost rdNuGetHost, [NotNull] RiderNuGetManager rdNuGetManager, [NotNull] NuGetHost nuGetHost, [NotNull] IEnumerable<ICredentialProvider> credentialProviders)
    {
      myLifetime = lifetime;
      myLocks = locks;
      myRdNuGetHost = rdNuGetHost;
      myRdNuGetManager = rdNuGetManager;
      myNuGetHost = nuGetHost;
      // The array fixes the order in which providers are queried. The first provider that returns
      // Success ends the search.
      myCredentialProviders = credentialProviders.ToArray();

      myRdNuGetManager.InitializedFeedCredentialsAction = ClearCredentialRetryCache;
      myRdNuGetManager.RemoveFromCredentialPromptCancelCacheAction = RemoveFromCredentialPromptCancelCache;
    }

    public bool HandlesDefaultCredentials => false;

    public async Task<ICredentials> GetCredentialsAsync(Uri uri, IWebProxy proxy, CredentialRequestType type, string message, CancellationToken cancellationToken)
    {
      return await GetCredentialsAsyncInternal(uri, proxy, type, message, cancellationToken);
    }

    public async Task<ICredentials> GetCredentialsAsyncInternal(Uri uri, IWebProxy proxy, CredentialRequestType type, string message, CancellationToken cancellationToken)
    {
      // Should only get asked if a credential provider is asking for interactive login support or for the proxy
      if (type == CredentialRequestType.Proxy)
      {
        LogVerbose("CredentialRequestType.Proxy is not supported");
        // Proxy requests get no credentials because none of the chained providers is queried
        // for proxy credentials.
        return null;
      }

      var semaphoreAcquired = false;
      try
      {
        // Read before waiting on the semaphore, so the value seen when the request arrived holds
        // for the whole loop.
        bool isUpdatingFeed = myRdNuGetManager.InitializedFeedCredentials;

        try
        {
          // The caller's token only bounds this wait. Once the slot is held, providers run with
          // CancellationToken.None.
          await ourProviderSemaphore.WaitAsync(cancellationToken);
          semaphoreAcquired = true;
        }
        catch (OperationCanceledException)
        {
          LogVerbose("DEBUG SAVE CRED returning to NuGet NULL due to cancelling");
          return null;
        }

        var riderProviders = myCredentialProviders;
        foreach (var provider in riderProviders)
        {
          if (WasCancelled(uri, provider))
          {
            continue;
          }

          // A retry needs both conditions: the manager reports feed credentials initialized, and
          // the retry flag for this provider and uri is set.
          var isRetry = isUpdatingFeed && IsRetry(uri, provider);
          if (isRetry && myCredentialsTimedCache.TryGetValue(uri, out var cachedCredentials))
          {
            // With a two-minute window, an entry stored 90 seconds ago is returned at once. One
            // stored 3 minutes ago falls through to a fresh provider query.
            if (DateTime.Now - cachedCredentials.Item2 < TimeSpan.FromMinutes(2))
            {
              return cachedCredentials.Item1;
            }
          }

          // If it's in the cache, it was the first provider to handle this request previously, so just return the
          // cached response
          if (!TryFromCredentialCache(uri, isRetry, provider, out var response))
          {
            try
            {
              LogVerbose($"Querying credential providers for: {uri} (isRetry: {isRetry})");
              // Runs with CancellationToken.None, so only the provider's own timeout or the
              // ten-minute Rd timeouts can end the call.
              response = await provider.GetAsync(uri, proxy, type, message, isRetry, nonInteractive: false, CancellationToken.None);
            }
            catch (TaskCanceledException e)
            {
              // Here the response stays null, since the cache lookup set it to null, so no branch
              // below matches and the next provider is tried.
              LogException($"A timeout occurred in the credential provider for: {uri}", e);
            }
          }

          // If we have a successful response from the provider, mark it for retries, cache it and return it
          if (response is { Status: CredentialStatus.Success })
          {
            // Retries are marked only while feed credentials are being updated. A later request
            // for the same pair then bypasses and evicts this cached response.
            if (isUpdatingFeed)
            {
              MarkForRetries(uri, provider);
            }

            AddToCredentialCache(uri, provider, response);
            return response.Credentials;
          }

          // If the provider is not applicable, add the response to the cache so we don't repeatedly ask the
          // same provider
          if (response is { Status: CredentialStatus.ProviderNotApplicable })
          {
            // A ProviderNotApplicable answer is cached, so that provider is answered from the
            // cache on later requests for this uri until a retry evicts it.
            AddToCredentialCache(uri, provider, response);
          }
          else if (response is { Status: CredentialStatus.UserCanceled })
          {
            // Canceled answers go to the cancellation cache instead, so WasCancelled skips this
            // provider for the uri until RemoveFromCredentialPromptCancelCache clears it.
            MarkCancelled(uri, provider);
          }

          // Otherwise, try the next provider
        }
      }
      catch (Exception e)
      {
        // Logged and rethrown, while the finally block still releases the semaphore.
        LogException($"Exception while querying credential providers for: {uri}", e);
        throw;
      }
      finally
      {
        if (semaphoreAcquired)
        {
          ourProviderSemaphore.Release();
        }
      }

      // Reached when every provider was skipped, timed out, was not applicable or was canceled.
      LogVerbose("DEBUG SAVE CRED returning to NuGet NULL");
      return null;
    }

    public bool TryGetLastKnownGoodCredentialsFromCache(Uri uri, bool isProxy, out ICredentials credentials)
    {
      if (uri == null)
      {
        throw new ArgumentNullException(nameof(uri));
      }

      credentials = null;

      Uri k = uri;
      var providerIdEnding = "_" + k;
      foreach (var pair in myProviderCredentialCache)
      {
        if (pair.Value.Status == CredentialStatus.Success && pair.Key.EndsWith(providerIdEnding))
        {
          credentials = pair.Value.Credentials;
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// On a retry, the cached response is removed and a miss is reported, which forces a fresh
    /// query to the provider.
    /// </summary>
    private bool TryFromCredentialCache(Uri uri, bool isRetry, ICredentialProvider provider, out CredentialResponse credentials)
    {
      LogVerbose($"Querying credential provider cache for: {uri} (isRetry: {isRetry})");
      credentials = null;
      var key = GenerateCredentialCacheKey(uri, provider);

      if (isRetry)
      {
        LogVerbose($"Removing credentials from cache due to isRetry = {isRetry}");
        myProviderCredentialCache.TryRemove(key, out _);
        return false;
      }

      return myProviderCredentialCache.TryGetValue(key, out credentials);
    }

    /// <summary>
    /// The retry key and the response cache key are built the same way, so the retry, cancellation
    /// and response caches all share one key format.
    /// </summary>
    private static string GenerateRetryKey(Uri uri, ICredentialProvider provider)
    {
      return GetUriKey(uri, provider.Id);
    }

    private static string GenerateCredentialCacheKey(Uri uri, ICredentialProvider provider)
    {
      return GetUriKey(uri, provider.Id);
    }
    
    private static string GetUriKey(Uri uri, string providerId)
    {
      return $"{providerId}_{uri}";
    }

    private void AddToCredentialCache(Uri uri, ICredentialProvider provider, CredentialResponse credentials)
    {
      LogVerbose($"Adding credentials to cache for {uri}");

      if (credentials.Status == CredentialStatus.Success)
      {
        // First try Basic, which is the non-preemptive authentication for basic auth authentication over HTTPS/TLS.
        // Then Negotiate, which seems to be the default for "authenticate: windows" feeds.
        // Then NTLM, which is a fallback for a broader range of Microsoft authentication technologies
        var nc = credentials.Credentials.GetCredential(uri, null) ??
          credentials.Credentials.GetCredential(uri, "Basic") ??
          credentials.Credentials.GetCredential(uri, "Negotiate") ??
          credentials.Credentials.GetCredential(uri, "NTLM");

        // Credentials that came from the front end are not sent back to it. Other providers'
        // credentials are pushed with a blocking Sync call under the ten-minute timeouts.
        if (provider is not RiderProtocolFrontEndCredentialProvider)
        {
          myRdNuGetHost.CredentialProvider.StoreProviderCredentials.Sync(new RdCredentialProviderStoreCredentialsArgs(uri, new RdCredentialProviderCredential(nc.UserName, new RdSecureString(nc.Password))), ourTimeouts);
        }
      }

      // Stores whatever status it is given, Success or ProviderNotApplicable, and overwrites any
      // earlier entry for the pair.
      myProviderCredentialCache[GenerateCredentialCacheKey(uri, provider)] = credentials;

      // Only front-end responses whose source is the environment reach the timed cache used for
      // retries.
      if (credentials is RiderFrontendCredentialResponse
            {
              Source: RdNuGetCredentialsSource.Environment
            })
      {
        myCredentialsTimedCache[uri] = Tuple.Create(credentials.Credentials, DateTime.Now);
      }
    }

    private bool IsRetry(Uri uri, ICredentialProvider provider)
    {
      var key = GenerateRetryKey(uri, provider);
      // A missing key leaves isRetry false.
      ourRetryCache.TryGetValue(key, out var isRetry);
      LogDebug($"IsRetry({key}) = {isRetry}");
      return isRetry;
    }

    /// <summary>
    /// Set the credentials for a given feed to be retried
    /// </summary>
    private void MarkForRetries(Uri uri, ICredentialProvider provider)
    {
      var key = GenerateRetryKey(uri, provider);
      // Ignore the value that's already present
      ourRetryCache[key] = true;
      LogVerbose("MarkForRetries(" + key + ")");
    }

    private bool WasCancelled(Uri uri, ICredentialProvider provider)
    {
      var key = GenerateRetryKey(uri, provider);
      myCancellationCache.TryGetValue(key, out var isCancelled);
      return isCancelled;
    }

    private void MarkCancelled(Uri uri, ICredentialProvider provider)
    {
      var key = GenerateRetryKey(uri, provider);
      // Also adds the uri to the front end's CredentialPromptCanceledFeeds through
      // ExecuteOrQueueEx, which runs or queues the update under the shell locks.
      myCancellationCache[key] = true;

      myLocks.ExecuteOrQueueEx("RiderNuGetCredentialService.MarkCanceled update CredentialPromptCanceledFeeds",
        () => { myRdNuGetHost.ConfigManager.CredentialPromptCanceledFeeds.Add(uri.ToString()); });
      LogDebug("MarkCancelled(" + key + ")");

      LogInfo($"Authentication against {uri} was canceled by user. Specify credentials in the package source or restart the IDE to prompt for credentials again.");
    }

    private void ClearCredentialRetryCache()
    {
      LogDebug("Clear credential retry cache.");
      ourRetryCache.Clear();
    }

    /// <summary>
    /// Only a url is known here, so the cancellation entry is removed for every provider before the
    /// front end's list is updated.
    /// </summary>
    private void RemoveFromCredentialPromptCancelCache(string url)
    {
      foreach (var provider in myCredentialProviders)
      {
        var retrieveKey = GenerateRetryKey(new Uri(url), provider);
        myCancellationCache.TryRemove(retrieveKey, out _);
      }

      myLocks.ExecuteOrQueueEx("RiderNuGetCredentialService.MarkCanceled update CredentialPromptCanceledFeeds",
        () => { myRdNuGetHost.ConfigManager.CredentialPromptCanceledFeeds.Remove(url); });
      LogDebug("Clear credential cancel prompt cache.");
    }

    public void TrackCredentialsSuccessfullyUsed(Uri uri, ICredentials credentials)
    {
      LogDebug($"Clear credential retry cache for {uri}");
      var suffix = $"_{uri}";
      foreach (var pair in ourRetryCache)
      {
        if (pair.Key.EndsWith(suffix))
        {
          ourRetryCache[pair.Key] = false;
        }
      }
    }

    private void LogDebug(string message)
    {
      // Only debug messages carry the class-name prefix.
      myNuGetHost.Log.Fire(NuGetLogMessage.IdeDebug("[RiderNuGetCredentialService] " + message));
    }

    private void LogVerbose(string message)
    {
      myNuGetHost.Log.Fire(NuGetLogMessage.IdeVerbose(message));
    }

    private void LogInfo(string message)
    {
      myNuGetHost.Log.Fire(NuGetLogMessage.IdeInfo(message));
    }

    private void LogException(string message, Exception exception)
    {
      myNuGetHost.Log.Fire(NuGetLogMessage.Exception(message, exception));
    }

    /// <summary>
    /// Disposes each provider that implements IDisposable, then detaches the manager callbacks so
    /// they no longer reach this instance.
    /// </summary>
    public void Dispose()
    {
      foreach (var transientCredentialProvider in myCredentialProviders)
      {
        if (transientCredentialProvider is IDisposable disposable)
          disposable.Dispose();
      }

      myNuGetHost = null;

      if (myRdNuGetManager != null)
      {
        myRdNuGetManager.InitializedFeedCredentialsAction = null;
        myRdNuGetManager.RemoveFromCredentialPromptCancelCacheAction = null;
        myRdNuGetManager = null;
      }

      myRdNuGetHost = null;
    }
  }

  /// <summary>
  /// Forwards credential requests to the front end over the Rd protocol. It never throws back to
  /// the service: every failure comes back as ProviderNotApplicable.
  /// </summary>
  internal sealed class RiderProtocolFrontEndCredentialProvider : ICredentialProvider, IDisposable
  {
    private readonly Lifetime myLifetime;
    [NotNull] private RdNuGetHost myRdNuGetHost;
    private readonly ILogger myLogger = Logger.GetLogger<RiderProtocolFrontEndCredentialProvider>();

    public RiderProtocolFrontEndCredentialProvider(Lifetime lifetime, RdNuGetHost rdNuGetHost)
    {
      myLifetime = lifetime;
      myRdNuGetHost = rdNuGetHost;
    }

    public string Id => nameof(RiderProtocolFrontEndCredentialProvider);

    public async Task<CredentialResponse> GetAsync(Uri uri, IWebProxy proxy, CredentialRequestType type,
      string message, bool isRetry, bool nonInteractive, CancellationToken cancellationToken)
    {
      try
      {
        myLogger.Verbose(
          $"RiderProtocolFrontEndCredentialProvider.GetAsync for feed {uri}, requestType={type}, message={message}");
        // The call is bound to the provider's lifetime rather than to the cancellation token.
        var response = await myRdNuGetHost.CredentialProvider.GetProviderCredentials.Start(myLifetime,
            new RdCredentialProviderGetCredentialsArgs(uri, isRetry))
          .AsTask();

        if (response != null)
          myLogger.Verbose(
            $"Credentials provider response for feed {uri} status={response.Status} hasCredentials={response.Credentials != null}");
        else
          myLogger.Verbose($"Credentials provider response for feed {uri} is null");

        switch (response?.Status)
        {
          // A Success reply without credentials does not match this case and ends as
          // ProviderNotApplicable.
          case RdCredentialProviderGetCredentialStatus.Success
            when response.Credentials != null:
            {
              // When the secure password has no value, the NetworkCredential gets a null password.
              var password = response.Credentials.Password.HasValue ? response.Credentials.Password.Value.Contents : null;
              myLogger.Verbose($"Credentials provider response for feed {uri} returning SUCESS");
              return
                new RiderFrontendCredentialResponse(new NetworkCredential(response.Credentials.Username, password),
                  response.Source);
            }
          case RdCredentialProviderGetCredentialStatus.UserCanceled:
            myLogger.Verbose($"Credentials provider response for feed {uri} returning USERCANCELED");
            return new CredentialResponse(CredentialStatus.UserCanceled);
        }

        // Fall-through for explicit RdCredentialProviderGetCredentialStatus.ProviderNotApplicable and for a null response
        // if the protocol times out or in safety of an unexpected response from the protocol
        myLogger.Verbose($"Credentials provider response for feed {uri} returning ProviderNotApplicable");
        return new CredentialResponse(CredentialStatus.ProviderNotApplicable);
      }
      catch (Exception e)
      {
        // Any exception, including a task cancellation, is logged here and turned into
        // ProviderNotApplicable below. The service then moves on to its next provider.
        myLogger.LogException(e);
      }

      return new CredentialResponse(CredentialStatus.ProviderNotApplicable);
    }

    public void Dispose()
    {
      myRdNuGetHost = null;
    }
  }
}
