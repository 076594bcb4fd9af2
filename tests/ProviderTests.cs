/*
 * xUnit tests that run the provider end to end through Fixture against the loopback rates service,
 * so the expected rates follow the file that service serves. They cover discovery through MEF,
 * options and configuration defaults, and setting validation with the infolog messages it writes.
 * They also cover imports for one central bank and for each requested base, currency-level sources
 * from the bank table, import errors, the bank table's write rules, the lookback that widens a
 * specific-date import, and the form over the bank table.
 */
using System;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using Dynamics.AX.Application;
using Dynamics.AX.Application.EventHandler;
using Dynamics.AX.Application.Forms;
using Microsoft.Dynamics.ApplicationSuite.FinancialManagement.Currency.Framework;
using Microsoft.Dynamics.Ax.Xpp;
using Xunit;
using static GlobalExchangeRates.Tests.Fixture;
using Bank = Dynamics.AX.Application.GER_GlobalExchangeRatesCentralBanks;
using Role = Dynamics.AX.Application.GER_CurrencySourceRole;

namespace GlobalExchangeRates.Tests
{
    public class ProviderTests
    {
        /// <summary>
        /// The provider's id as discovery reports it, also set on import requests so the import
        /// operation applies this provider's handling.
        /// </summary>
        private const string Id = "a9dfd1cf-8757-4748-9430-58f2c6286b64";

        [Fact]
        public void ProviderIsFoundThroughMef()
        {
            var export = ExchangeRateProviderCatalog.Discover(new AssemblyCatalog(typeof(GER_Provider).Assembly)).Single();
            Assert.Equal("ExchangeRateProvider.GER_GlobalExchangeRates", export.Metadata["ExchangeRateProvider"]);
            Assert.Equal("Global exchange rates", export.Value.Name);
            Assert.Equal(Id, export.Value.Id);
        }

        [Fact]
        public void OptionsDefaultsAndLookupEnums()
        {
            GER_Provider provider = Provider();
            IExchangeRateProviderSupportedOptions options = provider.GetSupportedOptions();
            Assert.True(options.DoesSupportSpecificDates);
            // Only specific dates are supported: neither specific currency pairs nor one rate for
            // a whole date range.
            Assert.False(options.DoesSupportSpecificCurrencyPairs || options.SingleRateForDateRange);
            // Defaults come back in this order, keyed by label text, with an empty API key and
            // zero look-back days.
            Assert.Equal(new[] { "Service timeout=5000", "Global exchange rates API key=", "Central bank=250", "Decimal places=5",
                "Use latest available rate=1", "Use currency-level source=1", "Look-back days=0" },
                provider.GetConfigurationDefaults().NameValueConfigurationPairs.Select(p => p.Key + "=" + p.Value));
            Assert.Equal("GER_GlobalExchangeRatesCentralBanks", provider.EnumNameForLookup(Label("CentralBanks")));
            Assert.Equal("GER_LatestAvailableRate", provider.EnumNameForLookup(Label("Currency_ConfigField_UseLatestAvailableRate")));
            Assert.Equal("GER_CurrencyLevelSourceMode", provider.EnumNameForLookup(Label("Currency_ConfigField_UseCurrencyLevelSource")));
            Assert.Equal("", provider.EnumNameForLookup(Label("Currency_ConfigField_DecimalPlaces")));
        }

        [Fact]
        public void GoodSettingsAreAccepted()
        {
            GER_Provider provider = Provider();
            Assert.True(provider.ValidateConfigurationDetail(Label("Currency_ConfigField_DecimalPlaces"), "4"));
            Assert.True(provider.ValidateConfigurationDetail(Label("Currency_ConfigField_GlobalExchangeRatesAPIKey"), "abc"));
            Assert.True(provider.ValidateConfigurationDetail(Label("CentralBanks"), "54"));
            Assert.True(provider.ValidateConfigurationDetail(Label("Currency_ConfigField_LookbackDays"), "3"));
            Assert.Empty(Infolog.Lines);
        }

        [Fact]
        public void SettingsOutOfRangeAreRefused()
        {
            GER_Provider provider = Provider();
            Assert.False(provider.ValidateConfigurationDetail(Label("Currency_ConfigField_DecimalPlaces"), "0"));
            Assert.False(provider.ValidateConfigurationDetail(Label("Currency_ConfigField_DecimalPlaces"), "11"));
            Assert.False(provider.ValidateConfigurationDetail(Label("CentralBanks"), "999"));
            Assert.False(provider.ValidateConfigurationDetail(Label("Currency_ConfigField_GlobalExchangeRatesAPIKey"), ""));
            // One message per refusal, in call order, with the infolog's Error prefix stripped;
            // decimal places of 0 and 11 lie on either side of the accepted range, which includes
            // 4.
            Assert.Equal(new[] { Label("Currency_ConfigMessage_DecimalPlacesInvalid"), Label("Currency_ConfigMessage_DecimalPlacesInvalid"),
                Label("Currency_ConfigMessage_InvalidProviderValue"), Label("Currency_ConfigMessage_KeyRequired") },
                Infolog.Lines.Select(l => l.Replace("Error: ", "")));
        }

        [Fact]
        public void OneBankImportGivesEachDaysRoundedRates()
        {
            // Bank 54 with three decimal places and no requested currencies: the provider picks
            // the pairs and returns 12 rates over the three days, and the EUR>USD ones come
            // rounded to at most three places.
            GER_Provider provider = Provider(("CentralBanks", "54"), ("Currency_ConfigField_DecimalPlaces", "3"));
            var rates = Rates(Import(provider, "2026-12-01", "2026-12-03"));
            Assert.Equal(new[] { "EUR>USD 2026-12-01 1.08", "EUR>USD 2026-12-02 1.083", "EUR>USD 2026-12-03 1.079" },
                rates.Where(r => r.StartsWith("EUR>USD")));
            Assert.Equal(12, rates.Count);
            Assert.Empty(Infolog.Lines);
        }

        [Fact]
        public void GlobalImportFetchesEachBase()
        {
            GER_Provider provider = Provider(("Currency_ConfigField_DecimalPlaces", "4"));
            // USD is asked for twice, yet only the bases GBP and USD appear in the rates.
            var rates = Rates(Import(provider, "2026-12-01", "2026-12-02", "USD", "GBP", "USD"));
            Assert.Contains("USD>EUR 2026-12-01 0.9259", rates);
            Assert.Contains("GBP>EUR 2026-12-02 1.1662", rates);
            Assert.Equal(new[] { "GBP", "USD" }, rates.Select(r => r.Substring(0, 3)).Distinct().OrderBy(c => c));
        }

        [Fact]
        public void CurrencyLevelSourcesReplaceMainLoopPairs()
        {
            // Value 2 for the currency-level setting, against the default of 1, makes the bank
            // table's rows take effect.
            GER_Provider provider = Provider(("CentralBanks", "54"), ("Currency_ConfigField_UseCurrencyLevelSource", "2"));
            Assert.True(Write("CHF", Bank.SWNB, Role.TargetOverride));
            Assert.True(Write("USD", Bank.ECB, Role.TargetOverride));
            Assert.True(Write("GBP", Bank.BOEN, Role.BaseSource));
            var rates = Rates(Import(provider, "2026-12-01", "2026-12-01"));
            // CHF comes from its override bank SWNB at the default five places, replacing the main
            // loop's 0.94 for the same pair.
            Assert.Contains("EUR>CHF 2026-12-01 0.94003", rates);
            Assert.DoesNotContain("EUR>CHF 2026-12-01 0.94", rates);
            Assert.Contains("EUR>USD 2026-12-01 1.08", rates);
            Assert.Contains("EUR>GBP 2026-12-01 0.86", rates);
            // GBP set as a base source adds rates quoted from GBP, such as GBP>USD.
            Assert.Contains("GBP>USD 2026-12-01 1.2558", rates);
        }

        [Fact]
        public void ImportErrorsAreReportedAndSkipped()
        {
            GER_Provider provider = Provider(("Currency_ConfigField_GlobalExchangeRatesAPIKey", ""));
            // An empty key stops the whole import with an error instead of skipping.
            Assert.Throws<ErrorException>(() => Import(provider, "2026-12-01", "2026-12-01", "USD"));

            Set(provider, "Currency_ConfigField_GlobalExchangeRatesAPIKey", "wrong");
            Infolog.Lines.Clear();
            Assert.Empty(Rates(Import(provider, "2026-12-01", "2026-12-02", "USD", "GBP")));
            // With a wrong key, two bases over two days give four reported API errors carrying the
            // service's error body, and no rates.
            Assert.Equal(4, Infolog.Lines.Count(l => l.Contains("API Error for base") && l.Contains("| Response Body: {\"error\"")));

            Set(provider, "Currency_ConfigField_GlobalExchangeRatesAPIKey", Key);
            Set(provider, "CentralBanks", "54");
            Infolog.Lines.Clear();
            Assert.Empty(Rates(Import(provider, "2026-12-05", "2026-12-05")));
            // With bank 54 and nothing quoted on 5 December, that day is reported and skipped.
            Assert.Contains(Infolog.Lines, l => l.Contains("API Error:") && l.Contains("No rates for ECB on 2026-12-05"));

            Set(provider, "Currency_ConfigField_UseLatestAvailableRate", "2");
            // Value 2 for the latest available rate falls back to the 4 December rate for that
            // day.
            Assert.Contains("EUR>USD 2026-12-04 1.085", Rates(Import(provider, "2026-12-05", "2026-12-05")));

            Infolog.Lines.Clear();
            // A from date after the to date yields no rates and writes no messages.
            Assert.Empty(Rates(Import(provider, "2026-12-03", "2026-12-01")));
            Assert.Empty(Infolog.Lines);
        }

        [Fact]
        public void CheckBankSupportRefusals()
        {
            Provider();
            // Refused in order: GLOBAL as a source, a bank with no base currency, ECB as a base
            // source for GBP, EUR as a target override of the accounting currency, and USFR for
            // CAD.
            Assert.False(Write("USD", Bank.GLOBAL, Role.TargetOverride));
            Assert.False(Write("USD", Bank.BNBU, Role.TargetOverride));
            Assert.False(Write("GBP", Bank.ECB, Role.BaseSource));
            Assert.False(Write("EUR", Bank.ECB, Role.TargetOverride));
            Assert.False(Write("CAD", Bank.USFR, Role.TargetOverride));
            // The first two messages are plain labels and the rest are formatted text; each
            // infolog line carries a Warning prefix, which is stripped here.
            Assert.Equal(new[] { Label("GER_Err_GlobalNotAllowedAsSource"), Label("GER_Err_BankNoBaseCurrency"),
                "Central bank ECB quotes in EUR, not in the base currency GBP.",
                "Currency EUR is the accounting currency and cannot be a target override.",
                "Central bank USFR quotes in USD, which is neither currency CAD nor the accounting currency EUR." },
                Infolog.Lines.Select(l => l.Replace("Warning: ", "")));
            // No USD row was written, and find gives an empty record rather than null for the
            // missing code.
            Assert.Equal("", GER_CurrencyBank.find("USD").CurrencyCode);
        }

        [Fact]
        public void SupportedRowIsWrittenAndFound()
        {
            Provider();
            Assert.True(Write("CHF", Bank.SWNB, Role.TargetOverride));
            Assert.True(Write("GBP", Bank.BOEN, Role.BaseSource));
            GER_CurrencyBank found = GER_CurrencyBank.find("GBP");
            Assert.Equal(Bank.BOEN, found.CentralBank);
            Assert.Equal(Role.BaseSource, found.SourceRole);
        }

        /// <summary>
        /// Sends a one-day import for 2 December 2026 through the import operation and returns the
        /// request, which the provider's pre-handler may have changed.
        /// </summary>
        private static ExchangeRateImportRequest ImportThroughOperation(string providerId, ExchangeRateImportDateType type)
        {
            ExchangeRateImportRequest request = new ExchangeRateImportRequest();
            request.parmProviderId(providerId);
            request.parmImportDateType(type);
            request.parmImportFromDate(new DateTime(2026, 12, 2));
            request.parmImportToDate(new DateTime(2026, 12, 2));
            // Clearing importPreHandler and then running InitMethod sets the event handlers up
            // afresh for each call.
            ExchangeRateImportOperation.importPreHandler = null;
            EventHandlersInitializeClass.InitMethod();
            try
            {
                new ExchangeRateImportOperation().import(request);
            }
            catch (ErrorException)
            {
                // another provider's id names no provider here
            }
            return request;
        }

        [Fact]
        public void LookbackWidensSpecificImportToToday()
        {
            GER_Provider provider = Provider(("Currency_ConfigField_LookbackDays", "3"), ("Currency_ConfigField_UseLatestAvailableRate", "2"));
            // Lookback 3 with the latest available rate on turns this provider's specific-date
            // import into a range from three days before today up to today, whatever date was
            // asked for.
            ExchangeRateImportRequest request = ImportThroughOperation(Id, ExchangeRateImportDateType.Specific);
            Assert.Equal(ExchangeRateImportDateType.Range, request.parmImportDateType());
            Assert.Equal(DateTime.Today.AddDays(-3), (DateTime)request.parmImportFromDate());
            Assert.Equal(DateTime.Today, (DateTime)request.parmImportToDate());
        }

        [Fact]
        public void LookbackLeavesOtherImportsUnchanged()
        {
            GER_Provider provider = Provider(("Currency_ConfigField_LookbackDays", "3"), ("Currency_ConfigField_UseLatestAvailableRate", "2"));
            // Another provider's id, and an import already using a range, both keep the date that
            // was asked for.
            Assert.Equal(new DateTime(2026, 12, 2), (DateTime)ImportThroughOperation("other", ExchangeRateImportDateType.Specific).parmImportFromDate());
            Assert.Equal(new DateTime(2026, 12, 2), (DateTime)ImportThroughOperation(Id, ExchangeRateImportDateType.Range).parmImportFromDate());
            // With lookback 0, a specific-date import stays specific.
            Set(provider, "Currency_ConfigField_LookbackDays", "0");
            Assert.Equal(ExchangeRateImportDateType.Specific, ImportThroughOperation(Id, ExchangeRateImportDateType.Specific).parmImportDateType());
        }

        [Fact]
        public void FormOpensOverTheBankTable()
        {
            Provider();
            Assert.True(Write("CHF", Bank.SWNB, Role.TargetOverride));
            GER_CurrencyProviders form = new GER_CurrencyProviders();
            form.init();
            // The stub's loader reads only the design's direct children, so the group's single
            // child, the quick filter, was added by the form's own code during init.
            FormBuildControl group = (FormBuildControl)form.form().design().control("FormGroupControl1");
            Assert.Equal("QuickFilterControl1", group.Controls.Single().name());
            // The data source walks the bank table, which holds only the CHF row written above.
            QueryRun rows = form.GER_CurrencyBank_ds.queryRun();
            Assert.True(rows.next());
            Assert.Equal("CHF", ((GER_CurrencyBank)rows.get(0)).CurrencyCode);
            Assert.False(rows.next());
        }
    }
}
