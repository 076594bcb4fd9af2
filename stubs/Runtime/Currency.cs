// Plain stand-in for the finance runtime's exchange-rate framework: the interfaces that a rate
// provider implements and uses, the plain objects its factory makes, and the currency event log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Linq;
using System.Reflection;

namespace Microsoft.Dynamics.ApplicationSuite.FinancialManagement.Currency
{
    public enum ExchangeRateDisplayFactor { One, Ten, Hundred, Thousand, TenThousand }
}

namespace Microsoft.Dynamics.ApplicationSuite.FinancialManagement.Currency.Framework
{
    using Microsoft.Dynamics.ApplicationSuite.FinancialManagement.Currency;

    public interface IExchangeRateProvider
    {
        string Name { get; }
        string Id { get; }
        IExchangeRateProviderFrameworkFactory Factory { set; }
        IExchangeRateProviderSupportedOptions GetSupportedOptions();
        IExchangeRateProviderConfigDefaults GetConfigurationDefaults();
        string EnumNameForLookup(string key);
        bool ValidateConfigurationDetail(string key, string value);
        IExchangeRateResponse GetExchangeRates(IExchangeRateRequest request, IExchangeRateProviderConfig config);
    }

    public interface IExchangeRateProviderFrameworkFactory
    {
        IExchangeRateProviderSupportedOptions CreateExchangeRateProviderSupportedOptions();
        IExchangeRateProviderConfigDefaults CreateExchangeRateProviderConfigDefaults();
        IExchangeRateResponse CreateExchangeRateResponse();
        IExchangeRateResponseCurrencyPair CreateExchangeRateResponseCurrencyPair();
        IExchangeRateResponseExchangeRate CreateExchangeRateResponseExchangeRate();
    }

    public interface IExchangeRateProviderSupportedOptions
    {
        bool DoesSupportSpecificCurrencyPairs { get; set; }
        bool DoesSupportSpecificDates { get; set; }
        string FixedBaseIsoCurrency { get; set; }
        bool SingleRateForDateRange { get; set; }
        bool DoesSupportPreventImportOnNationalHoliday { get; set; }
        bool DoesSupportExchangeRateFromPreviousDay { get; set; }
    }

    public interface IExchangeRateProviderConfigDefaults
    {
        void AddNameValueConfigurationPair(string name, string value);
        IList<KeyValuePair<string, string>> NameValueConfigurationPairs { get; }
    }

    public interface IExchangeRateProviderConfig
    {
        string GetPropertyValue(string providerId, string key);
    }

    public interface IExchangeRateRequestCurrencyPair
    {
        string FromCurrency { get; }
        string ToCurrency { get; }
    }

    public interface IExchangeRateRequest : IEnumerable<IExchangeRateRequestCurrencyPair>
    {
        DateTime FromDate { get; }
        DateTime ToDate { get; }
    }

    public interface IExchangeRateResponseExchangeRate
    {
        DateTime ValidFrom { get; set; }
        decimal ExchangeRate { get; set; }
    }

    public interface IExchangeRateResponseCurrencyPair
    {
        string FromCurrency { get; set; }
        string ToCurrency { get; set; }
        ExchangeRateDisplayFactor ExchangeRateDisplayFactor { get; set; }
        void AddExchangeRate(IExchangeRateResponseExchangeRate rate);
        IList<IExchangeRateResponseExchangeRate> ExchangeRates { get; }
    }

    public interface IExchangeRateResponse
    {
        void AddOrUpdateCurrencyPair(IExchangeRateResponseCurrencyPair pair);
        IList<IExchangeRateResponseCurrencyPair> CurrencyPairs { get; }
    }

    public class ExchangeRateProviderSupportedOptions : IExchangeRateProviderSupportedOptions
    {
        public bool DoesSupportSpecificCurrencyPairs { get; set; }
        public bool DoesSupportSpecificDates { get; set; }
        public string FixedBaseIsoCurrency { get; set; } = "";
        public bool SingleRateForDateRange { get; set; }
        public bool DoesSupportPreventImportOnNationalHoliday { get; set; }
        public bool DoesSupportExchangeRateFromPreviousDay { get; set; }
    }

    public class ExchangeRateProviderConfigDefaults : IExchangeRateProviderConfigDefaults
    {
        public IList<KeyValuePair<string, string>> NameValueConfigurationPairs { get; } = new List<KeyValuePair<string, string>>();

        public void AddNameValueConfigurationPair(string name, string value) => NameValueConfigurationPairs.Add(new KeyValuePair<string, string>(name, value));
    }

    public class ExchangeRateRequestCurrencyPair : IExchangeRateRequestCurrencyPair
    {
        public string FromCurrency { get; set; }
        public string ToCurrency { get; set; }
    }

    public class ExchangeRateRequest : IExchangeRateRequest
    {
        public List<IExchangeRateRequestCurrencyPair> CurrencyPairs { get; } = new List<IExchangeRateRequestCurrencyPair>();
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }

        public IEnumerator<IExchangeRateRequestCurrencyPair> GetEnumerator() => CurrencyPairs.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ExchangeRateResponseExchangeRate : IExchangeRateResponseExchangeRate
    {
        public DateTime ValidFrom { get; set; }
        public decimal ExchangeRate { get; set; }
    }

    public class ExchangeRateResponseCurrencyPair : IExchangeRateResponseCurrencyPair
    {
        public string FromCurrency { get; set; }
        public string ToCurrency { get; set; }
        public ExchangeRateDisplayFactor ExchangeRateDisplayFactor { get; set; }
        public IList<IExchangeRateResponseExchangeRate> ExchangeRates { get; } = new List<IExchangeRateResponseExchangeRate>();

        /// <summary>A rate for a day that the pair already has replaces that day's rate.</summary>
        public void AddExchangeRate(IExchangeRateResponseExchangeRate rate)
        {
            IExchangeRateResponseExchangeRate sameDay = ExchangeRates.FirstOrDefault(r => r.ValidFrom.Date == rate.ValidFrom.Date);
            if (sameDay != null)
            {
                ExchangeRates.Remove(sameDay);
            }
            ExchangeRates.Add(rate);
        }
    }

    public class ExchangeRateResponse : IExchangeRateResponse
    {
        public IList<IExchangeRateResponseCurrencyPair> CurrencyPairs { get; } = new List<IExchangeRateResponseCurrencyPair>();

        /// <summary>A pair already in the response takes the new pair's rates; another pair is added.</summary>
        public void AddOrUpdateCurrencyPair(IExchangeRateResponseCurrencyPair pair)
        {
            IExchangeRateResponseCurrencyPair existing = CurrencyPairs.FirstOrDefault(p => p.FromCurrency == pair.FromCurrency && p.ToCurrency == pair.ToCurrency);
            if (existing == null)
            {
                CurrencyPairs.Add(pair);
                return;
            }
            foreach (IExchangeRateResponseExchangeRate rate in pair.ExchangeRates)
            {
                existing.AddExchangeRate(rate);
            }
        }
    }

    public class ExchangeRateProviderFrameworkFactory : IExchangeRateProviderFrameworkFactory
    {
        public IExchangeRateProviderSupportedOptions CreateExchangeRateProviderSupportedOptions() => new ExchangeRateProviderSupportedOptions();

        public IExchangeRateProviderConfigDefaults CreateExchangeRateProviderConfigDefaults() => new ExchangeRateProviderConfigDefaults();

        public IExchangeRateResponse CreateExchangeRateResponse() => new ExchangeRateResponse();

        public IExchangeRateResponseCurrencyPair CreateExchangeRateResponseCurrencyPair() => new ExchangeRateResponseCurrencyPair();

        public IExchangeRateResponseExchangeRate CreateExchangeRateResponseExchangeRate() => new ExchangeRateResponseExchangeRate();
    }

    /// <summary>How the runtime finds rate providers: MEF exports of the provider contract with ExchangeRateProvider metadata.</summary>
    public static class ExchangeRateProviderCatalog
    {
        public const string ContractName = "Microsoft.Dynamics.ApplicationSuite.FinancialManagement.Currency.Framework.IExchangeRateProvider";
        public const string MetadataKey = "ExchangeRateProvider";

        public static List<Lazy<IExchangeRateProvider, IDictionary<string, object>>> Discover(ComposablePartCatalog catalog)
        {
            ContractBasedImportDefinition import = new ContractBasedImportDefinition(
                ContractName, null, null, ImportCardinality.ZeroOrMore, false, false, CreationPolicy.Any);
            return new CompositionContainer(catalog).GetExports(import)
                .Where(export => export.Metadata.ContainsKey(MetadataKey))
                .Select(export => new Lazy<IExchangeRateProvider, IDictionary<string, object>>(() => (IExchangeRateProvider)export.Value, export.Metadata))
                .ToList();
        }

        /// <summary>The provider with this id among the loaded assemblies that use the framework, its Factory set.</summary>
        public static IExchangeRateProvider Find(string providerId)
        {
            string framework = typeof(IExchangeRateProvider).Assembly.GetName().Name;
            AggregateCatalog catalog = new AggregateCatalog(AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => !a.IsDynamic && a.GetReferencedAssemblies().Any(r => r.Name == framework))
                .Select(a => new AssemblyCatalog(a)));
            IExchangeRateProvider provider = Discover(catalog).Select(export => export.Value).FirstOrDefault(p => p.Id == providerId);
            if (provider != null)
            {
                provider.Factory = new ExchangeRateProviderFrameworkFactory();
            }
            return provider;
        }
    }
}

namespace Microsoft.Dynamics.Currency.Instrumentation
{
    /// <summary>The currency event log; it keeps what it is told, newest last.</summary>
    public class CurrencyEventSource
    {
        public static CurrencyEventSource Log { get; } = new CurrencyEventSource();

        public List<string> Events { get; } = new List<string>();

        public void ImportExchangeRateMark(string message) => Events.Add("Mark: " + message);

        public void ImportRatesException(string message, string stackTrace) => Events.Add("Exception: " + message);
    }
}
