/*
 * Shared test helpers. Before any test runs, a module initializer starts the rates service on a
 * free loopback port with one accepted key and hands its address to the provider through an
 * environment variable. Provider resets the static infolog, the configuration store and the bank
 * table, sets EUR as the accounting currency, then stores the provider's defaults, the test key
 * and any overrides; with that shared static state, tests run one at a time. Import, Rates and
 * Write wrap a request, the rates as strings and a validated insert.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using Dynamics.AX.Application;
using Microsoft.Dynamics.ApplicationSuite.FinancialManagement.Currency.Framework;
using Microsoft.Dynamics.Ax.Xpp;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace GlobalExchangeRates.Tests
{
    /// <summary>Starts the rates service replacement on loopback and points the provider at it.</summary>
    public static class Fixture
    {
        public const string Key = "test-key";

        [ModuleInitializer]
        public static void StartRatesService()
        {
            // Binding port 0 lets the system pick a free port, which is read back and released so
            // the rates server can take it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            new RatesService.RatesServer(Path.Combine(AppContext.BaseDirectory, "rates.txt"), new[] { Key }).Start(port);
            Environment.SetEnvironmentVariable("GER_RATES_SERVICE_URL", "http://127.0.0.1:" + port);
        }

        public static string Label(string id) => LabelHelper.GetLabel("MEM", id);

        /// <summary>A fresh provider with its defaults stored, the test key, and the given settings by label id.</summary>
        public static GER_Provider Provider(params (string id, string value)[] settings)
        {
            Infolog.clear();
            ExchangeRateProviderConfig.clear();
            new GER_CurrencyBank().delete_from();
            CompanyInfoHelper.StandardCurrency = "EUR";
            GER_Provider provider = new GER_Provider();
            provider.Factory = new ExchangeRateProviderFrameworkFactory();
            foreach (var pair in provider.GetConfigurationDefaults().NameValueConfigurationPairs)
            {
                // Defaults are keyed by label text, as Set's keys are once Label turns an id into
                // text, so a later Set of the same id overwrites the default.
                ExchangeRateProviderConfig.setPropertyValue(provider.Id, pair.Key, pair.Value);
            }
            Set(provider, "Currency_ConfigField_GlobalExchangeRatesAPIKey", Key);
            foreach (var (id, value) in settings)
            {
                Set(provider, id, value);
            }
            return provider;
        }

        public static void Set(GER_Provider provider, string id, string value) => ExchangeRateProviderConfig.setPropertyValue(provider.Id, Label(id), value);

        public static IExchangeRateResponse Import(GER_Provider provider, string from, string to, params string[] fromCurrencies)
        {
            ExchangeRateRequest request = new ExchangeRateRequest { FromDate = DateTime.Parse(from), ToDate = DateTime.Parse(to) };
            // With no currencies given, the request carries no pairs and the provider decides
            // which pairs to return.
            request.CurrencyPairs.AddRange(fromCurrencies.Select(c => new ExchangeRateRequestCurrencyPair { FromCurrency = c, ToCurrency = "EUR" }));
            return provider.GetExchangeRates(request, ExchangeRateProviderConfig.construct());
        }

        /// <summary>Every rate as "FROM>TO yyyy-MM-dd rate".</summary>
        public static List<string> Rates(IExchangeRateResponse response) => response.CurrencyPairs
            .SelectMany(p => p.ExchangeRates.Select(r => p.FromCurrency + ">" + p.ToCurrency + " " + r.ValidFrom.ToString("yyyy-MM-dd") + " " + r.ExchangeRate))
            .ToList();

        public static bool Write(string currency, GER_GlobalExchangeRatesCentralBanks bank, GER_CurrencySourceRole role)
        {
            GER_CurrencyBank row = new GER_CurrencyBank { CurrencyCode = currency, CentralBank = bank, SourceRole = role };
            bool valid = row.validateWrite();
            // Only valid rows are inserted, so a refused row leaves the table as it was.
            if (valid)
            {
                row.insert();
            }
            return valid;
        }
    }
}
