/*
 * Converts URL paths between the PSI UrlPath model and the protocol RdUrlPath model, one segment
 * at a time and recursively through composite segments. The conversion is not an exact round trip.
 * Empty segments become exact segments with an empty value, and leading empty exact segments are
 * dropped when converting back.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.Feature.Services.Web.UriStrings.UrlPaths;
using CompositeUrlPathSegment = JetBrains.MelbeTra.Feature.Services.Web.UriStrings.UrlPaths.CompositeUrlPathSegment;
using EmptyUrlPathSegment = JetBrains.MelbeTra.Feature.Services.Web.UriStrings.UrlPaths.EmptyUrlPathSegment;
using ExactUrlPathSegment = JetBrains.MelbeTra.Feature.Services.Web.UriStrings.UrlPaths.ExactUrlPathSegment;
using UnknownUrlPathSegment = JetBrains.MelbeTra.Feature.Services.Web.UriStrings.UrlPaths.UnknownUrlPathSegment;
using VariableUrlPathSegment = JetBrains.MelbeTra.Feature.Services.Web.UriStrings.UrlPaths.VariableUrlPathSegment;

namespace JetBrains.Rider.Backend.Features.Microservices
{
    public static class UrlPathUtil
    {
        /// <summary>
        /// Converts UrlPath to protocol compatible RdUrlPath
        /// </summary>
        public static RdUrlPath ToRdUrlPath([NotNull] this UrlPath urlPath)
        {
            return new RdUrlPath(urlPath.PathSegments.Select(ToRdUrlSegment).ToList());
        }

        /// <summary>
        /// An unknown segment maps to an undefined protocol segment. Any other unmatched segment
        /// type throws ArgumentOutOfRangeException.
        /// </summary>
        private static RdUrlPathSegment ToRdUrlSegment(UrlPathSegment segment)
        {
            return segment switch
            {
                CompositeUrlPathSegment composite => new RdCompositeUrlPathSegment(
                    composite.Segments.Select(ToRdUrlSegment).ToList()),
                EmptyUrlPathSegment _ => new RdExactUrlPathSegment(""),
                ExactUrlPathSegment exact => new RdExactUrlPathSegment(exact.Value),
                UnknownUrlPathSegment _ => new RdUndefinedUrlPathSegment(),
                VariableUrlPathSegment variable => new RdVariableUrlPathSegment(variable.VariableName),
                _ => throw new ArgumentOutOfRangeException(nameof(segment))
            };
        }

        public static UrlPath ToUrlPath(this RdUrlPath rdUrlPath)
        {
            // Example: segments "", "", "api", "" become "api" plus a trailing empty exact
            // segment. SkipWhile stops at the first non-empty value, so empty values in the middle
            // or at the end stay as ExactUrlPathSegment with an empty value.
            return new UrlPath().WithSegments(rdUrlPath.Segments.SkipWhile(s => s is RdExactUrlPathSegment { Value: "" })
                .Select(ToUrlPathSegment));
        }

        /// <summary>
        /// Both the undefined segment and the protocol's unknown fallback type map to the shared
        /// UnknownUrlPathSegment instance. Composite segments are rebuilt through
        /// UrlPathSegment.FromSegments from their converted children.
        /// </summary>
        public static UrlPathSegment ToUrlPathSegment(RdUrlPathSegment segment)
        {
            return segment switch
            {
                RdCompositeUrlPathSegment composite => UrlPathSegment.FromSegments(
                    composite.Segments.Select(ToUrlPathSegment).ToList<UrlPathSegment>()),
                RdExactUrlPathSegment exact => new ExactUrlPathSegment(exact.Value),
                RdVariableUrlPathSegment variable => new VariableUrlPathSegment(variable.VariableName),
                RdUndefinedUrlPathSegment _ => UnknownUrlPathSegment.Instance,
                RdUrlPathSegment_Unknown _ => UnknownUrlPathSegment.Instance,
                _ => throw new ArgumentOutOfRangeException(nameof(segment))
            };
        }
    }
}
