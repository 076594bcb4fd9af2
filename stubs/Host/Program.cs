// Host example: does the finance runtime's part and no more. It finds the provider through MEF,
// configures it from an input file, writes the GER_CurrencyBank rows, runs the rate import with
// its pre-handlers, and opens the GER_CurrencyProviders form, printing each result.
//   Host <input file>        (see example/input.txt)
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using Dynamics.AX.Application;
using Dynamics.AX.Application.EventHandler;
using Dynamics.AX.Application.ExtensibleEnumValues;
using Dynamics.AX.Application.Forms;
using Microsoft.Dynamics.ApplicationSuite.FinancialManagement.Currency.Framework;

namespace HostExample
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: Host <input file>");
                return 2;
            }
            List<string[]> input = File.ReadAllLines(args[0]).Select(l => l.Trim()).Where(l => l != "" && !l.StartsWith("#"))
                .Select(l => l.Split(' ', 2)).ToList();
            string Value(string name) => input.Where(l => l[0] == name).Select(l => l[1]).FirstOrDefault() ?? "";
            CompanyInfoHelper.StandardCurrency = Value("company");

            // Discovery through MEF over the built provider assembly.
            AssemblyCatalog catalog = new AssemblyCatalog(Path.Combine(AppContext.BaseDirectory, "GlobalExchangeRates.dll"));
            var export = ExchangeRateProviderCatalog.Discover(catalog).Single();
            IExchangeRateProvider provider = export.Value;
            provider.Factory = new ExchangeRateProviderFrameworkFactory();
            Console.WriteLine("== Provider found by MEF (" + export.Metadata[ExchangeRateProviderCatalog.MetadataKey] + ")");
            Console.WriteLine("Name: " + provider.Name);
            Console.WriteLine("Id: " + provider.Id);
            Console.WriteLine("Extensible enum value: " + ExchangeRateProvider_GER_GlobalExchangeRates_Values.GER_GlobalExchangeRates);

            Console.WriteLine("== Supported options");
            IExchangeRateProviderSupportedOptions options = provider.GetSupportedOptions();
            foreach (var property in typeof(IExchangeRateProviderSupportedOptions).GetProperties())
            {
                Console.WriteLine(property.Name + ": " + property.GetValue(options));
            }
            Console.WriteLine("== Configuration defaults (key = value, lookup enum)");
            var defaults = provider.GetConfigurationDefaults().NameValueConfigurationPairs;
            foreach (var pair in defaults)
            {
                Console.WriteLine(pair.Key + " = " + pair.Value + ", lookup enum: \"" + provider.EnumNameForLookup(pair.Key) + "\"");
            }

            Console.WriteLine("== Configuration: defaults, then the input's values, each validated");
            var settings = defaults.Select(p => new[] { p.Key, p.Value })
                .Concat(input.Where(l => l[0] == "setting").Select(l => l[1].Split('=', 2).Select(s => s.Trim()).ToArray()));
            foreach (string[] setting in settings)
            {
                Infolog.clear();
                bool valid = provider.ValidateConfigurationDetail(setting[0], setting[1]);
                if (valid)
                {
                    ExchangeRateProviderConfig.setPropertyValue(provider.Id, setting[0], setting[1]);
                }
                Console.WriteLine(setting[0] + " = " + setting[1] + ": " + (valid ? "accepted" : "refused") + Messages());
            }

            Console.WriteLine("== GER_CurrencyBank rows (company currency " + CompanyInfoHelper.standardCurrency() + ")");
            foreach (string[] row in input.Where(l => l[0] == "bank").Select(l => l[1].Split(' ', StringSplitOptions.RemoveEmptyEntries)))
            {
                Infolog.clear();
                GER_CurrencyBank bank = new GER_CurrencyBank();
                bank.CurrencyCode = row[0];
                bank.CentralBank = Enum.Parse<GER_GlobalExchangeRatesCentralBanks>(row[1]);
                bank.SourceRole = Enum.Parse<GER_CurrencySourceRole>(row[2]);
                bool valid = bank.validateWrite();
                if (valid)
                {
                    bank.insert();
                }
                Console.WriteLine(string.Join(" ", row) + ": " + (valid ? "inserted" : "refused") + Messages());
            }
            string firstCurrency = input.Where(l => l[0] == "bank").Select(l => l[1].Split(' ')[0]).FirstOrDefault() ?? "";
            GER_CurrencyBank found = GER_CurrencyBank.find(firstCurrency);
            Console.WriteLine("GER_CurrencyBank::find(" + firstCurrency + "): " + Describe(found));

            Console.WriteLine("== Rate import");
            EventHandlersInitializeClass.InitMethod();
            string[] import = Value("import").Split(' ', StringSplitOptions.RemoveEmptyEntries);
            ExchangeRateImportRequest request = new ExchangeRateImportRequest();
            request.parmProviderId(provider.Id);
            request.parmImportDateType(import[0] == "range" ? ExchangeRateImportDateType.Range : ExchangeRateImportDateType.Specific);
            request.parmImportFromDate(DateTime.Parse(import[1]));
            request.parmImportToDate(DateTime.Parse(import.Length > 2 ? import[2] : import[1]));
            request.parmFromCurrencies(Value("from").Split(' ', StringSplitOptions.RemoveEmptyEntries).ToList());
            Console.WriteLine("Requested: " + string.Join(" ", import));
            Infolog.clear();
            IExchangeRateResponse response = new ExchangeRateImportOperation().import(request);
            Console.WriteLine("Imported " + request.parmImportDateType() + " " + request.parmImportFromDate()
                + (request.parmImportDateType() == ExchangeRateImportDateType.Range ? " to " + request.parmImportToDate() : ""));
            foreach (IExchangeRateResponseCurrencyPair pair in response.CurrencyPairs)
            {
                foreach (IExchangeRateResponseExchangeRate rate in pair.ExchangeRates)
                {
                    Console.WriteLine(pair.FromCurrency + " -> " + pair.ToCurrency + " " + rate.ValidFrom.ToString("yyyy-MM-dd") + " " + rate.ExchangeRate);
                }
            }
            Console.WriteLine("Infolog:" + Messages());

            Console.WriteLine("== Form GER_CurrencyProviders");
            GER_CurrencyProviders form = new GER_CurrencyProviders();
            form.init();
            PrintControl(form.form().design(), "");
            QueryRun rows = form.GER_CurrencyBank_ds.queryRun();
            while (rows.next())
            {
                Console.WriteLine("Row: " + Describe((GER_CurrencyBank)rows.get(GER_CurrencyBank.__k_GER_CurrencyBankId)));
            }
            return 0;
        }

        private static string Messages() => Infolog.Lines.Count == 0 ? "" : string.Concat(Infolog.Lines.Select(l => "\n    " + l));

        private static string Describe(GER_CurrencyBank bank) => bank.CurrencyCode + " " + bank.CentralBank + " " + bank.SourceRole;

        private static void PrintControl(FormBuildControl control, string indent)
        {
            Console.WriteLine(indent + control.Type + " " + control.name());
            foreach (FormBuildControl child in control.Controls)
            {
                PrintControl(child, indent + "  ");
            }
        }
    }
}
