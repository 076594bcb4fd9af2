// Plain stand-in for the finance runtime's own application types that the provider uses: the
// infolog and Global functions, company currency, dates, the provider configuration store and the
// exchange-rate import operation that runs its pre-handlers before asking the provider for rates.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Dynamics.ApplicationSuite.FinancialManagement.Currency.Framework;
using Microsoft.Dynamics.Ax.Xpp;
using Microsoft.Dynamics.Ax.Xpp.AxShared;

namespace Dynamics.AX.Application.Attributes
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class PreHandlerForAttribute : Attribute
    {
        public PreHandlerForAttribute(string className, string methodName) { }
    }
}

namespace Dynamics.AX.Application
{
    /// <summary>The messages shown to the user, oldest first.</summary>
    public static class Infolog
    {
        public static List<string> Lines { get; } = new List<string>();

        public static void clear() => Lines.Clear();
    }

    public static class Global
    {
        // X++ Exception::Warning and Exception::Error
        private const int WarningException = 1;
        private const int ErrorException = 3;

        public static int error(string message)
        {
            Infolog.Lines.Add("Error: " + message);
            return ErrorException;
        }

        public static int warning(string message)
        {
            Infolog.Lines.Add("Warning: " + message);
            return WarningException;
        }

        public static bool checkFailed(string message)
        {
            warning(message);
            return false;
        }

        public static int enumName2Id(string enumName) => EnumRegistry.Id(enumName);

        /// <summary>The member's name, or "" when the enum has no member with that value.</summary>
        public static string enum2Symbol(int enumId, int value)
        {
            Type type = EnumRegistry.ById(enumId);
            return type == null ? "" : Enum.GetName(type, Enum.ToObject(type, value)) ?? "";
        }

        public static int enum2int(Enum value) => Convert.ToInt32(value);
    }

    public enum ExchangeRateProvider
    {
        GER_GlobalExchangeRates,
    }

    public static class CompanyInfoHelper
    {
        /// <summary>The current company's accounting currency, set by the host.</summary>
        public static string StandardCurrency { get; set; } = "EUR";

        public static string standardCurrency() => StandardCurrency;
    }

    public static class DateTimeUtil
    {
        public static int getUserPreferredTimeZone() => 0;

        public static Date getSystemDate(int timeZone) => DateTime.Today;
    }

    /// <summary>The providers' configuration values, by provider id and setting key.</summary>
    public class ExchangeRateProviderConfig : IExchangeRateProviderConfig
    {
        private static readonly Dictionary<(string, string), string> values = new Dictionary<(string, string), string>();

        public static IExchangeRateProviderConfig construct() => new ExchangeRateProviderConfig();

        public static void setPropertyValue(string providerId, string key, string value) => values[(providerId, key)] = value;

        public static void clear() => values.Clear();

        public string GetPropertyValue(string providerId, string key) => values.TryGetValue((providerId, key), out string value) ? value : "";
    }

    public enum ExchangeRateImportDateType { Specific, Range }

    public class ExchangeRateImportRequest
    {
        private string providerId = "";
        private ExchangeRateImportDateType dateType;
        private Date fromDate;
        private Date toDate;
        private List<string> fromCurrencies = new List<string>();

        public string parmProviderId() => providerId;

        public string parmProviderId(string value) => providerId = value;

        public ExchangeRateImportDateType parmImportDateType() => dateType;

        public ExchangeRateImportDateType parmImportDateType(ExchangeRateImportDateType value) => dateType = value;

        public Date parmImportFromDate() => fromDate;

        public Date parmImportFromDate(Date value) => fromDate = value;

        public Date parmImportToDate() => toDate;

        public Date parmImportToDate(Date value) => toDate = value;

        /// <summary>The currencies to quote; each gives the pair currency → company currency.</summary>
        public List<string> parmFromCurrencies() => fromCurrencies;

        public List<string> parmFromCurrencies(List<string> value) => fromCurrencies = value;
    }

    public class ExchangeRateImportOperation
    {
        /// <summary>The pre-handlers of import.</summary>
        public static XppPrePostDelegate importPreHandler;

        /// <summary>
        /// Runs the pre-handlers, then asks the request's provider for rates over its dates: the
        /// specific date alone, or the range.
        /// </summary>
        public IExchangeRateResponse import(ExchangeRateImportRequest exchangeRateImportRequest)
        {
            if (importPreHandler != null)
            {
                XppPrePostArgs args = new XppPrePostArgs(this);
                args.addArg("exchangeRateImportRequest", exchangeRateImportRequest);
                importPreHandler(args);
            }
            IExchangeRateProvider provider = ExchangeRateProviderCatalog.Find(exchangeRateImportRequest.parmProviderId());
            if (provider == null)
            {
                throw XppExceptions.Throw(Global.error("No exchange rate provider with id " + exchangeRateImportRequest.parmProviderId()));
            }
            ExchangeRateRequest request = new ExchangeRateRequest();
            request.FromDate = exchangeRateImportRequest.parmImportFromDate();
            request.ToDate = exchangeRateImportRequest.parmImportDateType() == ExchangeRateImportDateType.Range
                ? exchangeRateImportRequest.parmImportToDate()
                : exchangeRateImportRequest.parmImportFromDate();
            string companyCurrency = CompanyInfoHelper.standardCurrency();
            request.CurrencyPairs.AddRange(exchangeRateImportRequest.parmFromCurrencies()
                .Select(from => new ExchangeRateRequestCurrencyPair { FromCurrency = from, ToCurrency = companyCurrency }));
            return provider.GetExchangeRates(request, ExchangeRateProviderConfig.construct());
        }
    }
}
