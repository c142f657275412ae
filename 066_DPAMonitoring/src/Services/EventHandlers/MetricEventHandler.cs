/*
 * Turns published metric events into rounded Counter values stored in the session data container.
 * The constructor subscribes four handlers to the event source for the given lifetime. Each
 * handler drops events whose meter or instrument is null or disabled by configuration, parses the
 * value, and calls SetCounter with a display name built from the instrument, tags and unit.
 * Counter-rate events are summed into running totals kept per key, gauge and up-down values are
 * stored as published, and histogram events yield three percentile counters.
 */
using System;
using System.Buffers;
using System.Buffers.Text;
using System.Collections.Generic;
using System.Globalization;
using DPA.Core.DataCollector.Dal.Metrics;
using DPA.Core.Session;
using DPA.Monitoring.Counters;
using JetBrains.Lifetimes;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace DPA.Monitoring.Services.EventHandlers;

public sealed class MetricEventHandler
{
    private static readonly ILogger ourLogger = Logger.GetLogger<MetricEventHandler>();
    
    private readonly CounterProducerConfiguration myConfig;
    private readonly IMonitoringSessionDataContainer mySessionDataContainer;
    /// <summary>
    /// Running totals per meter, instrument and tags; only counter-rate events read or write them,
    /// and entries are never removed.
    /// </summary>
    private readonly Dictionary<string, double> myRateCounterValues = new();

    public MetricEventHandler(
        IMonitoringSessionDataContainer sessionDataContainer, 
        IClrEvents source,
        CounterProducerConfiguration config,
        Lifetime lifetime)
    {
        myConfig = config;
        mySessionDataContainer = sessionDataContainer;
        // Each subscription lasts only as long as the given lifetime.
        source.OnCounterRateValuePublished.Advise(lifetime, OnCounterRateValuePublished);
        source.OnGaugeValuePublished.Advise(lifetime, OnGaugeValuePublished);
        source.OnHistogramValuePublished.Advise(lifetime, OnHistogramValuePublished);
        source.OnUpDownCounterRateValuePublished.Advise(lifetime, OnUpDownCounterRateValuePublished);
    }

    private void OnCounterRateValuePublished(CounterRateValuePublished counterRateValuePublished)
    {
        ourLogger.Trace($"{nameof(CounterRateValuePublished)}: {counterRateValuePublished}");
            
        if (!IsMetricEnabled(counterRateValuePublished.MeterName, counterRateValuePublished.InstrumentName))
        {
            ourLogger.Trace("Filtered");
            return;
        }
            
        // Parsing uses the invariant culture, so '.' is the decimal separator whatever the machine
        // locale; an unparsable rate returns before the total is touched.
        if (!double.TryParse(counterRateValuePublished.Rate, NumberStyles.Any, CultureInfo.InvariantCulture, out var rateValue))
        {
            ourLogger.Trace("Not parsed");
            return;
        }

        // Tags are part of the key, so the same instrument with different tags keeps separate
        // totals; for example, rates 1.5 then 2.25 under one key publish 1.5 then 3.75.
        var rateCounterKey = $"{counterRateValuePublished.MeterName}.{counterRateValuePublished.InstrumentName}.{counterRateValuePublished.Tags}";
        var value = myRateCounterValues.GetValueOrDefault(rateCounterKey, 0.0);
        value += rateValue;
        myRateCounterValues[rateCounterKey] = value;
            
        // Only the published value is rounded; the stored total keeps full precision, so rounding
        // errors do not build up.
        var counter = new Counter(counterRateValuePublished.MeterName, MergeNameWithTagsAndUnits(counterRateValuePublished.InstrumentName, counterRateValuePublished.Tags, counterRateValuePublished.Unit), Math.Round(value, 2));
        mySessionDataContainer.SetCounter(counter);
    }

    private void OnGaugeValuePublished(GaugeValuePublished gaugeValuePublished)
    {
        ourLogger.Trace($"{nameof(GaugeValuePublished)}: {gaugeValuePublished}");
            
        if (!IsMetricEnabled(gaugeValuePublished.MeterName, gaugeValuePublished.InstrumentName))
        {
            ourLogger.Trace("Filtered");
            return;
        }
            
        if (!double.TryParse(gaugeValuePublished.LastValue, NumberStyles.Any, CultureInfo.InvariantCulture, out var value))
        {
            ourLogger.Trace("Not parsed");
            return;
        }
            
        var counter = new Counter(gaugeValuePublished.MeterName, MergeNameWithTagsAndUnits(gaugeValuePublished.InstrumentName, gaugeValuePublished.Tags, gaugeValuePublished.Unit), Math.Round(value, 2));
        mySessionDataContainer.SetCounter(counter);
    }
        
    private void OnHistogramValuePublished(HistogramValuePublished histogramValuePublished)
    {
        ourLogger.Trace($"{nameof(HistogramValuePublished)}: {histogramValuePublished}");
            
        if (!IsMetricEnabled(histogramValuePublished.MeterName, histogramValuePublished.InstrumentName))
        {
            ourLogger.Trace("Filtered");
            return;
        }
            
        // Null or empty quantile text is skipped; any other text goes straight to ParseQuantiles.
        if (string.IsNullOrEmpty(histogramValuePublished.Quantiles))
        {
            ourLogger.Trace("Not parsed");
            return;
        }
            
        var quantiles = ParseQuantiles(histogramValuePublished.Quantiles.AsSpan());
            
        // A fixed percentile label replaces the event's tags, so histogram counter names leave
        // those tags out; for example, instrument "latency" with unit "ms" gives "latency
        // (Percentile=50, ms)".
        var counter = new Counter(histogramValuePublished.MeterName, MergeNameWithTagsAndUnits(histogramValuePublished.InstrumentName, "Percentile=50", histogramValuePublished.Unit), Math.Round(quantiles.Value50, 2));
        mySessionDataContainer.SetCounter(counter);
        counter = new Counter(histogramValuePublished.MeterName, MergeNameWithTagsAndUnits(histogramValuePublished.InstrumentName, "Percentile=95", histogramValuePublished.Unit), Math.Round(quantiles.Value95, 2));
        mySessionDataContainer.SetCounter(counter);
        counter = new Counter(histogramValuePublished.MeterName, MergeNameWithTagsAndUnits(histogramValuePublished.InstrumentName, "Percentile=99", histogramValuePublished.Unit), Math.Round(quantiles.Value99, 2));
        mySessionDataContainer.SetCounter(counter);
    }
    
    private void OnUpDownCounterRateValuePublished(UpDownCounterRateValuePublished upDownCounterRateValuePublished)
    {
        ourLogger.Trace($"{nameof(UpDownCounterRateValuePublished)}: {upDownCounterRateValuePublished}");
            
        if (!IsMetricEnabled(upDownCounterRateValuePublished.MeterName, upDownCounterRateValuePublished.InstrumentName))
        {
            ourLogger.Trace("Filtered");
            return;
        }
            
        if (!double.TryParse(upDownCounterRateValuePublished.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out var value))
        {
            ourLogger.Trace("Not parsed");
            return;
        }
            
        var counter = new Counter(upDownCounterRateValuePublished.MeterName, MergeNameWithTagsAndUnits(upDownCounterRateValuePublished.InstrumentName, upDownCounterRateValuePublished.Tags, upDownCounterRateValuePublished.Unit), Math.Round(value, 2));
        mySessionDataContainer.SetCounter(counter);
    }

    /// <summary>
    /// Expects at least two semicolons and reads three key=value segments by position as the 50th,
    /// 95th and 99th percentiles, ignoring the keys; for example, "0.5=1.2;0.95=3.4;0.99=5.6" gives
    /// 1.2, 3.4 and 5.6.
    /// </summary>
    private static Quantiles ParseQuantiles(ReadOnlySpan<char> quantiles)
    {
        var indexOfSemicolon = quantiles.IndexOf(';');
        var value50 = ParsePair(quantiles.Slice(0, indexOfSemicolon).Trim());
            
        quantiles = quantiles.Slice(indexOfSemicolon + 1);
        indexOfSemicolon = quantiles.IndexOf(';');
        var value95 = ParsePair(quantiles.Slice(0, indexOfSemicolon).Trim());

        quantiles = quantiles.Slice(indexOfSemicolon + 1);
        // The last segment is passed untrimmed, but ParsePair trims the value part anyway.
        var value99 = ParsePair(quantiles);
            
        return new Quantiles(value50, value95, value99);
    }

    /// <summary>
    /// Parses the text after the first '='; with no '=', IndexOf gives -1 and the whole pair is
    /// parsed. Unparsable text yields 0, so a bad segment publishes 0 instead of dropping the
    /// counter. For example, " 0.95 = 3.4" gives 3.4.
    /// </summary>
    private static double ParsePair(ReadOnlySpan<char> pair)
    {
        var indexOfEquals = pair.IndexOf('=');
        var value = pair.Slice(indexOfEquals + 1).Trim();
        // Exponent notation is accepted here, so "1.5E3" parses to 1500.
        return double.TryParse(value.ToString(), NumberStyles.Number | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out var doubleValue)
            ? doubleValue
            : 0;
    }
    
    private static string MergeNameWithTagsAndUnits(string name, string tagsAndUnits)
    {
        // An empty or null suffix leaves the bare name; otherwise the suffix goes in parentheses,
        // for example "requests (A=1, ms)".
        return string.IsNullOrEmpty(tagsAndUnits) ? name : $"{name} ({tagsAndUnits})";
    }

    private static string MergeNameWithTagsAndUnits(string name, string tags, string unit) => MergeNameWithTagsAndUnits(name, MergeTagsWithUnits(tags, unit));

    /// <summary>
    /// Joins tags and unit with a comma: "A=1" and "ms" give "A=1, ms". Empty tags give the unit
    /// alone. When both are empty the result is empty or null, so the caller shows just the name.
    /// </summary>
    private static string MergeTagsWithUnits(string tags, string unit)
    {
        if (string.IsNullOrEmpty(tags))
        {
            return unit;
        }

        if (string.IsNullOrEmpty(unit))
        {
            return tags;
        }
            
        return $"{tags}, {unit}";
    }
    
    private readonly record struct Quantiles(double Value50, double Value95, double Value99);

    /// <summary>
    /// A null meter or instrument counts as disabled, so the configuration is only asked about
    /// non-null names.
    /// </summary>
    private bool IsMetricEnabled(string? meterName, string? instrumentName) => meterName != null && instrumentName != null && myConfig.IsMetricEnabled(meterName, instrumentName);
}
