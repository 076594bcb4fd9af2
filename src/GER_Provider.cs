/*
 * Supplies daily exchange rates to the ERP's rate-import framework from an online rates service.
 * The provider is exported through MEF so the framework can find it. The framework first injects
 * Factory, then asks for options and defaults and checks each setting with
 * ValidateConfigurationDetail. GetExchangeRates then walks every day of the request, fetches JSON
 * for each day, and turns each positive rate into a currency pair on one shared response. When
 * currency-level sourcing is on, two more passes add per-currency and per-base-currency bank rates
 * to that response. The pinned-currency set and the company currency are stored in fields by
 * GetExchangeRates, so they must be set before any parsing runs. A pre-handler on the import
 * operation can widen a specific-date import for this provider into a range ending today.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Net;
using Microsoft.Dynamics.ApplicationSuite.FinancialManagement.Currency;
using Microsoft.Dynamics.ApplicationSuite.FinancialManagement.Currency.Framework;
using Microsoft.Dynamics.Ax.Xpp;
using Microsoft.Dynamics.Ax.Xpp.AxShared;
using Microsoft.Dynamics.Currency.Instrumentation;
using Newtonsoft.Json;

namespace Dynamics.AX.Application
{
    /// <summary>
    /// The export contract name and this metadata are how the exchange-rate framework discovers the
    /// class through MEF. Configuration values are later read by passing Id to GetPropertyValue, so
    /// the key must not change once settings have been saved.
    /// </summary>
    [ExportMetadata("ExchangeRateProvider", "ExchangeRateProvider.GER_GlobalExchangeRates")]
    [Export("Microsoft.Dynamics.ApplicationSuite.FinancialManagement.Currency.Framework.IExchangeRateProvider")]
    public class GER_Provider : XppObjectBase, IExchangeRateProvider
    {
        // This is the unique key used by the system to identify this provider
        private const string ProviderId = "a9dfd1cf-8757-4748-9430-58f2c6286b64";

        // HTTP request constants
        private const string HttpWebRequestMethod = "GET";
        /// <summary>
        /// Sent on GET requests that have no body. The response is read as plain text and parsed as
        /// JSON whatever the server declares.
        /// </summary>
        private const string HttpWebRequestContentType = "application/json";
        /// <summary>
        /// Every request to the service adds this header with the API key read from the provider
        /// configuration.
        /// </summary>
        private const string HttpHeaderApiKey = "Subscription-Key";
        /// <summary>
        /// Base address of the rates service. The environment variable GER_RATES_SERVICE_URL, when
        /// set, points the provider at another address, such as a local replacement.
        /// </summary>
        private static readonly string RatesServiceBaseAddress = Environment.GetEnvironmentVariable("GER_RATES_SERVICE_URL") ?? "https://api.globalexchangerates.org";

        // Operator code for "field == value" in a select filter
        private const int WhereEqualsOperator = 18;

        // Store the factory to create standard objects
        public IExchangeRateProviderFrameworkFactory factory;

        // Helper variables for currency-level source resolution
        public Set currencyLevelPinned;
        /// <summary>
        /// Set to the company's standard currency at the start of GetExchangeRates. Together with
        /// currencyLevelPinned it decides which pairs createExchangeRateResponse drops. Both fields
        /// stay at their initial values until GetExchangeRates runs.
        /// </summary>
        public string currencyLevelLeCurrency = "";

        public virtual string Name
        {
            get
            {
                // The display name comes from a label, so it follows the user's language rather
                // than being a fixed string.
                return LabelHelper.GetLabel("MEM", "Currency_ConfigField_GlobalExchangeRatesName");
            }
        }

        public virtual string Id
        {
            get
            {
                // Returns the same constant that the import pre-handler compares against. Both
                // must stay equal for the look-back widening to apply to this provider.
                return ProviderId;
            }
        }

        public virtual IExchangeRateProviderFrameworkFactory Factory
        {
            set
            {
                // The value is write-only and is set by the framework. Every Create* call in this
                // class goes through it, so it must be assigned before the options, defaults or
                // rates are requested.
                factory = value;
            }
        }

        public virtual IExchangeRateProviderSupportedOptions GetSupportedOptions()
        {
            // Tells the framework that specific dates are supported, that pairs cannot be
            // filtered, and that there is no fixed base currency. A rate is returned per date
            // rather than one rate for the whole range.
            IExchangeRateProviderSupportedOptions options = factory.CreateExchangeRateProviderSupportedOptions();
            options.DoesSupportSpecificCurrencyPairs = false;
            options.DoesSupportSpecificDates = true;
            options.FixedBaseIsoCurrency = "";
            options.SingleRateForDateRange = false;
            options.DoesSupportPreventImportOnNationalHoliday = false;
            options.DoesSupportExchangeRateFromPreviousDay = false;
            return options;
        }

        public virtual IExchangeRateProviderConfigDefaults GetConfigurationDefaults()
        {
            IExchangeRateProviderConfigDefaults configDefaults = factory.CreateExchangeRateProviderConfigDefaults();
            // Each setting's key is a label, and GetExchangeRates reads values through the same
            // labels, so the two must stay in step. The timeout of 5000 becomes
            // HttpWebRequest.Timeout, which is in milliseconds. Both flag settings default to 1,
            // and only a stored 2 turns them on. A look-back of 0 leaves the pre-handler inactive.
            configDefaults.AddNameValueConfigurationPair(LabelHelper.GetLabel("CurrencyExchange", "Currency_ConfigField_ServiceTimeout"), "5000");
            configDefaults.AddNameValueConfigurationPair(LabelHelper.GetLabel("MEM", "Currency_ConfigField_GlobalExchangeRatesAPIKey"), "");
            configDefaults.AddNameValueConfigurationPair(LabelHelper.GetLabel("MEM", "CentralBanks"), "250");
            configDefaults.AddNameValueConfigurationPair(LabelHelper.GetLabel("MEM", "Currency_ConfigField_DecimalPlaces"), "5");
            configDefaults.AddNameValueConfigurationPair(LabelHelper.GetLabel("MEM", "Currency_ConfigField_UseLatestAvailableRate"), "1");
            configDefaults.AddNameValueConfigurationPair(LabelHelper.GetLabel("MEM", "Currency_ConfigField_UseCurrencyLevelSource"), "1");
            configDefaults.AddNameValueConfigurationPair(LabelHelper.GetLabel("MEM", "Currency_ConfigField_LookbackDays"), "0");
            return configDefaults;
        }

        public virtual string EnumNameForLookup(string _key)
        {
            // The key is cut to the property-key length first so that a long label still compares
            // equal to the stored, truncated key.
            _key = EdtHelper.GetEdtStringTruncated(_key, "ExchangeRateProviderPropertyKey");
            if (EqualHelper.Equal(_key, LabelHelper.GetLabel("MEM", "CentralBanks")))
            {
                return "GER_GlobalExchangeRatesCentralBanks";
            }
            if (EqualHelper.Equal(_key, LabelHelper.GetLabel("MEM", "Currency_ConfigField_UseLatestAvailableRate")))
            {
                return "GER_LatestAvailableRate";
            }
            if (EqualHelper.Equal(_key, LabelHelper.GetLabel("MEM", "Currency_ConfigField_UseCurrencyLevelSource")))
            {
                return "GER_CurrencyLevelSourceMode";
            }
            // Any other key has no lookup enum, so the framework gets an empty name.
            return "";
        }

        public virtual bool ValidateConfigurationDetail(string _key, string _value)
        {
            // The result becomes false only for a decimal-places value outside 1 to 10, an empty
            // API key, or a central-bank value that is not a member of the bank enum.
            bool result = true;
            _key = EdtHelper.GetEdtStringTruncated(_key, "ExchangeRateProviderPropertyKey");

            if (EqualHelper.Equal(_key, LabelHelper.GetLabel("MEM", "Currency_ConfigField_DecimalPlaces")))
            {
                int decimalPlaces = PredefinedFunctions.str2int(_value);
                // The same range check applies to a value that does not parse: anything str2int
                // turns into 0 or 11 is rejected.
                if (decimalPlaces < 1 || decimalPlaces > 10)
                {
                    CurrencyEventSource.Log.ImportExchangeRateMark(LabelHelper.GetLabel("MEM", "Currency_ConfigMessage_DecimalPlacesInvalid"));
                    Global.error(LabelHelper.GetLabel("MEM", "Currency_ConfigMessage_DecimalPlacesInvalid"));
                    result = false;
                }
            }
            else if (EqualHelper.Equal(_key, LabelHelper.GetLabel("MEM", "Currency_ConfigField_GlobalExchangeRatesAPIKey")))
            {
                if (EqualHelper.Equal(_value, ""))
                {
                    CurrencyEventSource.Log.ImportExchangeRateMark(LabelHelper.GetLabel("MEM", "Currency_ConfigMessage_KeyRequired"));
                    Global.error(LabelHelper.GetLabel("MEM", "Currency_ConfigMessage_KeyRequired"));
                    result = false;
                }
            }
            else if (EqualHelper.Equal(_key, LabelHelper.GetLabel("MEM", "CentralBanks")))
            {
                // Validate the bank value is a valid enum member
                bool validBank = false;
                try
                {
                    // The number is cast to the enum and mapped back to its symbol. A number with
                    // no matching member yields an empty symbol, which marks the value invalid.
                    GER_GlobalExchangeRatesCentralBanks bankEnum = (GER_GlobalExchangeRatesCentralBanks)PredefinedFunctions.str2int(_value);
                    string bankSymbol = Global.enum2Symbol(Global.enumName2Id("GER_GlobalExchangeRatesCentralBanks"), (int)bankEnum);
                    if (!EqualHelper.Equal(bankSymbol, ""))
                    {
                        validBank = true;
                    }
                }
                catch (System.Exception)
                {
                    validBank = false;
                }
                if (!validBank)
                {
                    CurrencyEventSource.Log.ImportExchangeRateMark(LabelHelper.GetLabel("MEM", "Currency_ConfigMessage_InvalidProviderValue"));
                    Global.error(LabelHelper.GetLabel("MEM", "Currency_ConfigMessage_InvalidProviderValue"));
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// A missing API key aborts the whole import with a thrown error. Every other failure is
        /// reported per call and skipped, so the response can come back partly filled. Days run
        /// from FromDate to ToDate inclusive. The pinned set must be built before any parsing,
        /// because createExchangeRateResponse consults it.
        /// </summary>
        public virtual IExchangeRateResponse GetExchangeRates(IExchangeRateRequest _request, IExchangeRateProviderConfig _config)
        {
            System.Exception internalException = null;

            // Read configuration values
            string apiKey = EdtHelper.GetEdtStringTruncated(_config.GetPropertyValue(Id, LabelHelper.GetLabel("MEM", "Currency_ConfigField_GlobalExchangeRatesAPIKey")), "ExchangeRateProviderPropertyValue");
            if (EqualHelper.Equal(apiKey, ""))
            {
                CurrencyEventSource.Log.ImportRatesException(LabelHelper.GetLabel("MEM", "Currency_ConfigMessage_KeyRequired"), "");
                throw XppExceptions.Throw((int)Global.error(LabelHelper.GetLabel("MEM", "Currency_ConfigMessage_KeyRequired")));
            }

            // These settings are read on every import, so changes take effect without restarting
            // anything.
            int decimalPlaces = PredefinedFunctions.str2int(_config.GetPropertyValue(Id, LabelHelper.GetLabel("MEM", "Currency_ConfigField_DecimalPlaces")));
            int serviceTimeout = PredefinedFunctions.str2int(_config.GetPropertyValue(Id, LabelHelper.GetLabel("CurrencyExchange", "Currency_ConfigField_ServiceTimeout")));
            string centralBankValue = _config.GetPropertyValue(Id, LabelHelper.GetLabel("MEM", "CentralBanks"));
            // Only a stored Yes (2) counts as on for this flag and the next one. The default value
            // 1 (No) leaves both off.
            bool useLatest = PredefinedFunctions.str2int(_config.GetPropertyValue(Id, LabelHelper.GetLabel("MEM", "Currency_ConfigField_UseLatestAvailableRate"))) == (int)GER_LatestAvailableRate.Yes;
            bool useSourceLevelCurrency = PredefinedFunctions.str2int(_config.GetPropertyValue(Id, LabelHelper.GetLabel("MEM", "Currency_ConfigField_UseCurrencyLevelSource"))) == (int)GER_CurrencyLevelSourceMode.Yes;

            // Pre-load currency-level pinned list
            currencyLevelPinned = new Set(Types.String);
            // The pinned set is rebuilt on every call so pins from an earlier import do not carry
            // over. The company currency is cached here for createExchangeRateResponse.
            currencyLevelLeCurrency = CompanyInfoHelper.standardCurrency();
            // Currencies whose bank row has the TargetOverride source role are pinned. Their
            // company-currency pairs are filled later by processCurrencyLevelSources instead of
            // the main loop.
            if (useSourceLevelCurrency)
            {
                GER_CurrencyBank bankCurrency = new GER_CurrencyBank();
                bankCurrency.Search(bankCurrency.__tablehandle());
                PredefinedFunctions.Where(
                    PredefinedFunctions.newBinNode(
                        PredefinedFunctions.newFieldExpr(bankCurrency, GER_CurrencyBank.__k_SourceRole_ID),
                        new valueNode((int)GER_CurrencySourceRole.TargetOverride),
                        WhereEqualsOperator),
                    bankCurrency);
                while (bankCurrency.NextRec())
                {
                    currencyLevelPinned.add(bankCurrency.CurrencyCode);
                }
            }

            // Determine if we use the GLOBAL endpoint or bank-specific path
            bool useGlobalEndpoint = false;
            // The global endpoint is used only when the configured bank's enum symbol is GLOBAL.
            // An empty setting keeps the bank-specific path, which then sends no provider
            // parameter.
            if (!EqualHelper.Equal(centralBankValue, ""))
            {
                GER_GlobalExchangeRatesCentralBanks selectedBank = (GER_GlobalExchangeRatesCentralBanks)PredefinedFunctions.str2int(centralBankValue);
                string bankSymbol = Global.enum2Symbol(Global.enumName2Id("GER_GlobalExchangeRatesCentralBanks"), (int)selectedBank);
                useGlobalEndpoint = EqualHelper.Equal(bankSymbol, "GLOBAL");
            }

            IExchangeRateResponse response = factory.CreateExchangeRateResponse();

            // Build set of base currencies to fetch
            Set baseCurrenciesToFetch = new Set(Types.String);
            // The global endpoint needs one call per distinct base currency per day. For example,
            // pairs USD→EUR, USD→GBP and EUR→GBP give the bases {USD, EUR}, so two calls are made
            // each day.
            if (useGlobalEndpoint)
            {
                foreach (IExchangeRateRequestCurrencyPair iterPair in _request)
                {
                    string baseC = iterPair.FromCurrency;
                    if (!baseCurrenciesToFetch.In(baseC))
                    {
                        baseCurrenciesToFetch.add(baseC);
                    }
                }
                // A request with no pairs still fetches rates, using the company currency as the
                // only base.
                if (baseCurrenciesToFetch.elements() == 0)
                {
                    string defaultBase = CompanyInfoHelper.standardCurrency();
                    baseCurrenciesToFetch.add(defaultBase);
                }
            }

            // The loop includes both end dates: FromDate on day 1 with ToDate on day 3 gives three
            // iterations. If FromDate is after ToDate, no call is made.
            DateTime currentDate = _request.FromDate;

            while (currentDate <= _request.ToDate)
            {
                // Only the date part goes into the query. Any time part of the request dates is
                // ignored.
                string dateString = currentDate.ToString("yyyy-MM-dd");

                if (useGlobalEndpoint)
                {
                    SetEnumerator baseSetEnum = baseCurrenciesToFetch.getEnumerator();
                    while (baseSetEnum.Movenext())
                    {
                        string baseCurrency = CastHelper.ObjectToString(baseSetEnum.Current());

                        string url = PredefinedFunctions.strfmt(RatesServiceBaseAddress + "/v1/historical?decimals=%1&date=%2&base=%3",
                            new object[] { decimalPlaces, dateString, baseCurrency });

                        // This repeats the symbol lookup from the endpoint choice above. It is
                        // never empty here, because the global branch requires the symbol GLOBAL.
                        GER_GlobalExchangeRatesCentralBanks selectedBank = (GER_GlobalExchangeRatesCentralBanks)PredefinedFunctions.str2int(centralBankValue);
                        string bankSymbol = Global.enum2Symbol(Global.enumName2Id("GER_GlobalExchangeRatesCentralBanks"), (int)selectedBank);
                        url += PredefinedFunctions.strfmt("&provider=%1", new object[] { bankSymbol });

                        // The use-latest flag is passed straight through to the service as a query
                        // parameter.
                        url += useLatest ? "&latest=true" : "&latest=false";

                        // The failure is caught per base currency, so the other bases and later
                        // days still import. Pairs already added to the response are kept.
                        try
                        {
                            HttpWebRequest webRequest = WebRequest.CreateHttp(url);
                            webRequest.Method = HttpWebRequestMethod;
                            webRequest.ContentType = HttpWebRequestContentType;
                            webRequest.Timeout = serviceTimeout;

                            WebHeaderCollection headers = webRequest.Headers;
                            headers.Add(HttpHeaderApiKey, apiKey);

                            string jsonResponse = "";
                            // The using chain disposes the response, its stream and the reader
                            // even when reading throws.
                            using (WebResponse webResponse = webRequest.GetResponse())
                            using (Stream webRespStream = webResponse.GetResponseStream())
                            using (StreamReader streamReader = new StreamReader(webRespStream))
                            {
                                jsonResponse = streamReader.ReadToEnd();
                            }

                            // Pairs for this day are appended to the shared response.
                            parseAllExchangeRates(jsonResponse, currentDate, response, factory, useLatest);
                        }
                        catch (System.Exception exception)
                        {
                            internalException = exception;
                            string errorMessage = internalException.Message;
                            // A WebException that carries a server response, such as an HTTP error
                            // status, has its body read and added to the message. Failures while
                            // reading that body are ignored and the plain message is kept.
                            WebException webException = internalException as WebException;
                            if (webException != null && webException.Response != null)
                            {
                                try
                                {
                                    using (WebResponse errorResponse = webException.Response)
                                    using (Stream errorStream = errorResponse.GetResponseStream())
                                    using (StreamReader errorReader = new StreamReader(errorStream))
                                    {
                                        string errorBody = errorReader.ReadToEnd();
                                        errorMessage = PredefinedFunctions.strfmt("%1 | Response Body: %2", new object[] { internalException.Message, errorBody });
                                    }
                                }
                                catch (System.Exception)
                                {
                                }
                            }
                            // The error goes to the infolog and to the currency event log. It is
                            // not rethrown, so the loop continues.
                            Global.error(PredefinedFunctions.strfmt("API Error for base %1: %2", new object[] { baseCurrency, errorMessage }));
                            CurrencyEventSource.Log.ImportRatesException(PredefinedFunctions.strfmt("API Error for base %1: %2", new object[] { baseCurrency, errorMessage }), internalException.StackTrace);
                        }
                    }
                }
                else
                {
                    // Build URL for specific central bank
                    string url = PredefinedFunctions.strfmt(RatesServiceBaseAddress + "/v1/historical?decimals=%1&date=%2",
                        new object[] { decimalPlaces, dateString });

                    // The provider parameter is sent only when a bank is configured. No base
                    // parameter is sent on this path, so the base comes from the JSON reply.
                    if (!EqualHelper.Equal(centralBankValue, ""))
                    {
                        GER_GlobalExchangeRatesCentralBanks selectedBank = (GER_GlobalExchangeRatesCentralBanks)PredefinedFunctions.str2int(centralBankValue);
                        string bankSymbol = Global.enum2Symbol(Global.enumName2Id("GER_GlobalExchangeRatesCentralBanks"), (int)selectedBank);
                        url += PredefinedFunctions.strfmt("&provider=%1", new object[] { bankSymbol });
                    }

                    // The same use-latest flag is added on this path as on the global path.
                    url += useLatest ? "&latest=true" : "&latest=false";

                    // Make HTTP request
                    try
                    {
                        HttpWebRequest webRequest = WebRequest.CreateHttp(url);
                        webRequest.Method = HttpWebRequestMethod;
                        webRequest.ContentType = HttpWebRequestContentType;
                        webRequest.Timeout = serviceTimeout;

                        WebHeaderCollection headers = webRequest.Headers;
                        headers.Add(HttpHeaderApiKey, apiKey);

                        string jsonResponse = "";
                        // The request and read are the same as on the global path, with one call
                        // per day instead of one per base.
                        using (WebResponse webResponse = webRequest.GetResponse())
                        using (Stream webRespStream = webResponse.GetResponseStream())
                        using (StreamReader streamReader = new StreamReader(webRespStream))
                        {
                            jsonResponse = streamReader.ReadToEnd();
                        }

                        // Parse JSON response
                        parseAllExchangeRates(jsonResponse, currentDate, response, factory, useLatest);
                    }
                    catch (System.Exception exception)
                    {
                        internalException = exception;
                        string errorMessage = internalException.Message;
                        WebException webException = internalException as WebException;
                        // The server body is added in the same way as on the global path. Any
                        // failure to read it is ignored.
                        if (webException != null && webException.Response != null)
                        {
                            try
                            {
                                using (WebResponse errorResponse = webException.Response)
                                using (Stream errorStream = errorResponse.GetResponseStream())
                                using (StreamReader errorReader = new StreamReader(errorStream))
                                {
                                    string errorBody = errorReader.ReadToEnd();
                                    errorMessage = PredefinedFunctions.strfmt("%1 | Response Body: %2", new object[] { internalException.Message, errorBody });
                                }
                            }
                            catch (System.Exception)
                            {
                            }
                        }
                        // Unlike the global path, this message names no base currency, because
                        // none was requested.
                        Global.error(PredefinedFunctions.strfmt("API Error: %1", new object[] { errorMessage }));
                        CurrencyEventSource.Log.ImportRatesException(errorMessage, internalException.StackTrace);
                    }
                }

                // Moves to the next calendar day. The later passes repeat the same inclusive date
                // range.
                currentDate = currentDate.AddDays(1);
            }

            // Process currency-level sources
            if (useSourceLevelCurrency)
            {
                // These passes run only with currency-level sourcing on, and only after the daily
                // loop. Currency-level rates go first, then base-currency rates. All of them enter
                // the same response through AddOrUpdateCurrencyPair.
                processCurrencyLevelSources(_request, response, decimalPlaces, apiKey, serviceTimeout, useLatest);

                // Process base-currency-level sources
                processBaseCurrencySources(response, _request, decimalPlaces, apiKey, serviceTimeout, useLatest);
            }

            return response;
        }

        /// <summary>
        /// The JSON is read as a token stream. base and date are captured whenever they appear,
        /// then each property inside exchangeRates becomes a pair. No caller passes
        /// _isGlobalEndpoint, so it is always true and the request-date flag is always reset. The
        /// response's date is therefore used whenever it parses. base and date must come before
        /// exchangeRates, or pairs are created with an empty base or the request date.
        /// </summary>
        private void parseAllExchangeRates(string _jsonResponse, DateTime _exchangeDate, IExchangeRateResponse _response, IExchangeRateProviderFrameworkFactory _factory, bool _useRequestDate, bool _isGlobalEndpoint = true)
        {
            // Parse JSON using SAX-like streaming parser
            if (_isGlobalEndpoint)
            {
                _useRequestDate = false;
            }
            System.Exception internalException = null;

            try
            {
                StringReader sr = new StringReader(_jsonResponse);
                JsonReader reader = new JsonTextReader(sr);

                string baseC = "";
                string responseDateStr = "";
                DateTime baseDate = _exchangeDate;
                bool inExchangeRates = false;
                string currentCurrency = "";

                while (reader.Read())
                {
                    // These are separate ifs rather than else-ifs. After reader.Read() the token
                    // is the value, not a property name, so the checks below do not fire on it.
                    if (reader.TokenType == JsonToken.PropertyName && EqualHelper.Equal(reader.Value, "base"))
                    {
                        reader.Read();
                        baseC = CastHelper.ObjectToString(reader.Value);
                    }

                    if (reader.TokenType == JsonToken.PropertyName && EqualHelper.Equal(reader.Value, "date"))
                    {
                        reader.Read();
                        responseDateStr = CastHelper.ObjectToString(reader.Value);
                        if (!_useRequestDate)
                        {
                            try
                            {
                                // DateTime.Parse uses the current culture. If it fails, baseDate
                                // keeps the request date and only a warning is shown.
                                baseDate = DateTime.Parse(responseDateStr);
                            }
                            catch (System.Exception)
                            {
                                // Use original date if parsing fails
                                Global.warning("Could not parse date from API response, using request date");
                            }
                        }
                    }

                    // The extra Read moves onto the StartObject of the rates. continue stops that
                    // token from being handled as a rate.
                    if (reader.TokenType == JsonToken.PropertyName && EqualHelper.Equal(reader.Value, "exchangeRates"))
                    {
                        reader.Read();
                        inExchangeRates = true;
                        continue;
                    }

                    if (inExchangeRates)
                    {
                        if (reader.TokenType == JsonToken.PropertyName)
                        {
                            currentCurrency = CastHelper.ObjectToString(reader.Value);
                            reader.Read();
                            // The rate is read through a double so that both integer and float
                            // tokens work. A null or non-numeric value throws into the catch
                            // below, which ends parsing. Pairs added before that point remain in
                            // the response.
                            decimal rate = (decimal)Convert.ToDouble(reader.Value);

                            // For example, {"base":"EUR","exchangeRates":{"USD":1.08,"GBP":0.85}}
                            // yields EUR→USD 1.08 and EUR→GBP 0.85.
                            createExchangeRateResponse(currentCurrency, rate, baseC, baseDate, _response, _factory);
                        }

                        // The first EndObject inside the rates ends parsing. Tokens after the
                        // rates object are never read.
                        if (reader.TokenType == JsonToken.EndObject && inExchangeRates)
                        {
                            inExchangeRates = false;
                            break;
                        }
                    }
                }
            }
            catch (System.Exception exception)
            {
                // Parse errors are reported but not rethrown, so the caller's day loop continues.
                internalException = exception;
                Global.error(PredefinedFunctions.strfmt("JSON parsing error: %1", new object[] { internalException.Message }));
                CurrencyEventSource.Log.ImportRatesException(PredefinedFunctions.strfmt("JSON parsing error: %1", new object[] { internalException.Message }), internalException.StackTrace);
            }
        }

        private void createExchangeRateResponse(string _currencyCode, decimal _rate, string _baseCurrency, DateTime _exchangeDate, IExchangeRateResponse _response, IExchangeRateProviderFrameworkFactory _factory)
        {
            // This depends on the fields set by GetExchangeRates. With company currency USD and
            // CHF pinned, USD→CHF is dropped but CHF→USD is kept.
            if (EqualHelper.Equal(_baseCurrency, currencyLevelLeCurrency) && currencyLevelPinned.In(_currencyCode))
            {
                return;
            }
            // Zero or negative rates are skipped silently, so a missing currency simply gets no
            // pair.
            if (_rate > 0)
            {
                IExchangeRateResponseCurrencyPair currencyPair = _factory.CreateExchangeRateResponseCurrencyPair();
                currencyPair.FromCurrency = _baseCurrency;
                currencyPair.ToCurrency = _currencyCode;
                // A display factor of One means the rate is stored per single unit of the
                // from-currency.
                currencyPair.ExchangeRateDisplayFactor = ExchangeRateDisplayFactor.One;
                IExchangeRateResponseExchangeRate rateObj = _factory.CreateExchangeRateResponseExchangeRate();
                rateObj.ValidFrom = _exchangeDate;
                rateObj.ExchangeRate = _rate;
                currencyPair.AddExchangeRate(rateObj);
                _response.AddOrUpdateCurrencyPair(currencyPair);
            }
        }

        // Helper function: Get reference currency for a central bank (enum-to-string mapping)
        public static string refCurrencyForBank(GER_GlobalExchangeRatesCentralBanks _bank)
        {
            // Maps the bank enum's integer value to that bank's reference currency, and several
            // values can share one currency. Any value not listed returns an empty string, so
            // processCurrencyLevelSources finds no match and adds no rate. The cases left as numbers
            // have no member in the enum.
            switch (Global.enum2int(_bank))
            {
                case (int)GER_GlobalExchangeRatesCentralBanks.ECB:
                case (int)GER_GlobalExchangeRatesCentralBanks.BDIT:
                case (int)GER_GlobalExchangeRatesCentralBanks.LIBA:
                    return "EUR";
                case (int)GER_GlobalExchangeRatesCentralBanks.BOEN:
                case (int)GER_GlobalExchangeRatesCentralBanks.HMRC:
                    return "GBP";
                case (int)GER_GlobalExchangeRatesCentralBanks.SWNB:
                case (int)GER_GlobalExchangeRatesCentralBanks.BAZD:
                case (int)GER_GlobalExchangeRatesCentralBanks.BAZM:
                    return "CHF";
                case (int)GER_GlobalExchangeRatesCentralBanks.USFR:
                    return "USD";
                case (int)GER_GlobalExchangeRatesCentralBanks.ZARB:
                    return "ZAR";
                case (int)GER_GlobalExchangeRatesCentralBanks.BCRA:
                    return "ARS";
                case (int)GER_GlobalExchangeRatesCentralBanks.CBAR:
                    return "AMD";
                case (int)GER_GlobalExchangeRatesCentralBanks.RBAU:
                    return "AUD";
                case (int)GER_GlobalExchangeRatesCentralBanks.CBAZ:
                    return "AZN";
                case (int)GER_GlobalExchangeRatesCentralBanks.CBBH:
                    return "BAM";
                case (int)GER_GlobalExchangeRatesCentralBanks.BOBO:
                    return "BWP";
                case (int)GER_GlobalExchangeRatesCentralBanks.BCBR:
                    return "BRL";
                case (int)GER_GlobalExchangeRatesCentralBanks.BOCA:
                    return "CAD";
                case (int)GER_GlobalExchangeRatesCentralBanks.CZNB:
                    return "CZK";
                case (int)GER_GlobalExchangeRatesCentralBanks.NBDK:
                    return "DKK";
                case (int)GER_GlobalExchangeRatesCentralBanks.MANB:
                    return "HUF";
                case (int)GER_GlobalExchangeRatesCentralBanks.SEDL:
                    return "ISK";
                case (int)GER_GlobalExchangeRatesCentralBanks.BOIL:
                    return "ILS";
                case (int)GER_GlobalExchangeRatesCentralBanks.BNMA:
                    return "MYR";
                case (int)GER_GlobalExchangeRatesCentralBanks.BAMX:
                    return "MXN";
                case (int)GER_GlobalExchangeRatesCentralBanks.BKAM:
                    return "MAD";
                case (int)GER_GlobalExchangeRatesCentralBanks.BSPI:
                    return "PHP";
                case (int)GER_GlobalExchangeRatesCentralBanks.NBPO:
                    return "PLN";
                case (int)GER_GlobalExchangeRatesCentralBanks.BNRO:
                    return "RON";
                case (int)GER_GlobalExchangeRatesCentralBanks.SERB:
                    return "SEK";
                case (int)GER_GlobalExchangeRatesCentralBanks.BOTH:
                    return "THB";
                case (int)GER_GlobalExchangeRatesCentralBanks.TCMB:
                    return "TRY";
                case (int)GER_GlobalExchangeRatesCentralBanks.NBUA:
                    return "UAH";
                case (int)GER_GlobalExchangeRatesCentralBanks.CBUZ:
                    return "UZS";
                case (int)GER_GlobalExchangeRatesCentralBanks.CBRU:
                    return "RUB";
                case (int)GER_GlobalExchangeRatesCentralBanks.CBAE:
                    return "AED";
                case (int)GER_GlobalExchangeRatesCentralBanks.HKMA:
                    return "HKD";
                case (int)GER_GlobalExchangeRatesCentralBanks.BCCL:
                    return "CLP";
                case (int)GER_GlobalExchangeRatesCentralBanks.BCRD:
                    return "DOP";
                case (int)GER_GlobalExchangeRatesCentralBanks.BAGT:
                    return "GTQ";
                case (int)GER_GlobalExchangeRatesCentralBanks.CBTM:
                    return "TMT";
                case (int)GER_GlobalExchangeRatesCentralBanks.CBMM:
                    return "MMK";
                case (int)GER_GlobalExchangeRatesCentralBanks.NPRB:
                    return "NPR";
                case (int)GER_GlobalExchangeRatesCentralBanks.BNMD:
                    return "MDL";
                case (int)GER_GlobalExchangeRatesCentralBanks.NBRM:
                    return "MKD";
                case (int)GER_GlobalExchangeRatesCentralBanks.NBTJ:
                    return "TJS";
                case (int)GER_GlobalExchangeRatesCentralBanks.NBKZ:
                    return "KZT";
                case (int)GER_GlobalExchangeRatesCentralBanks.BCCR:
                    return "CRC";
                case (int)GER_GlobalExchangeRatesCentralBanks.BCDT:
                    return "TND";
                case (int)GER_GlobalExchangeRatesCentralBanks.DAFB:
                    return "AFN";
                case (int)GER_GlobalExchangeRatesCentralBanks.NBGE:
                    return "GEL";
                case (int)GER_GlobalExchangeRatesCentralBanks.NBRS:
                    return "RSD";
                case (int)GER_GlobalExchangeRatesCentralBanks.BNAO:
                    return "AOA";
                case (int)GER_GlobalExchangeRatesCentralBanks.BAMZ:
                    return "MZN";
                case (int)GER_GlobalExchangeRatesCentralBanks.SMBS:
                    return "KRW";
                case (int)GER_GlobalExchangeRatesCentralBanks.BAAL:
                    return "ALL";
                case (int)GER_GlobalExchangeRatesCentralBanks.CBNG:
                    return "NGN";
                case (int)GER_GlobalExchangeRatesCentralBanks.RBIN:
                    return "INR";
                case (int)GER_GlobalExchangeRatesCentralBanks.MASG:
                    return "SGD";
                case (int)GER_GlobalExchangeRatesCentralBanks.CBSA:
                    return "WST";
                case (int)GER_GlobalExchangeRatesCentralBanks.GOBE:
                    return "BMD";
                case (int)GER_GlobalExchangeRatesCentralBanks.BRBU:
                    return "BIF";
                case (int)GER_GlobalExchangeRatesCentralBanks.CARU:
                    return "AWG";
                case (int)GER_GlobalExchangeRatesCentralBanks.CBBE:
                    return "BZD";
                case (int)GER_GlobalExchangeRatesCentralBanks.BCCU:
                    return "CUP";
                case (int)GER_GlobalExchangeRatesCentralBanks.CBKU:
                    return "KWD";
                case (int)GER_GlobalExchangeRatesCentralBanks.BOAL:
                    return "DZD";
                case (int)GER_GlobalExchangeRatesCentralBanks.NBET:
                    return "ETB";
                case (int)GER_GlobalExchangeRatesCentralBanks.SAMA:
                    return "SAR";
                case 6:
                    return "BHD";
                case 23:
                    return "NOK";
                case 37:
                    return "CNY";
                case 78:
                    return "QAR";
                case 83:
                    return "OMR";
                case 84:
                    return "KES";
                case 85:
                    return "IDR";
                case 86:
                    return "MOP";
                case 88:
                    return "COP";
                case 89:
                    return "PYG";
                case 90:
                    return "UYU";
                case 91:
                    return "NIO";
                case 92:
                    return "BOB";
                case 93:
                    return "HNL";
                default:
                    return "";
            }
        }

        private void processCurrencyLevelSources(IExchangeRateRequest _request, IExchangeRateResponse _response, int _decimalPlaces, string _apiKey, int _serviceTimeout, bool _useLatest)
        {
            // A rate of 0 stands for "no rate found". The finalRate check below skips it.
            int defaultRate = 0;
            string standardCurr = CompanyInfoHelper.standardCurrency();
            DateTime iterDate = _request.FromDate;
            while (iterDate <= _request.ToDate)
            {
                string dateStr = iterDate.ToString("yyyy-MM-dd");
                // The cache is rebuilt each day, so each bank is called at most once per day.
                // Three pinned currencies on one bank over two days make two calls, not six.
                Map bankCache = new Map(Types.Integer, Types.Class);
                GER_CurrencyBank bankCurrency = new GER_CurrencyBank();
                bankCurrency.Search(bankCurrency.__tablehandle());
                PredefinedFunctions.Where(
                    PredefinedFunctions.newBinNode(
                        PredefinedFunctions.newFieldExpr(bankCurrency, GER_CurrencyBank.__k_SourceRole_ID),
                        new valueNode((int)GER_CurrencySourceRole.TargetOverride),
                        WhereEqualsOperator),
                    bankCurrency);
                while (bankCurrency.NextRec())
                {
                    string sourceCurrency = bankCurrency.CurrencyCode;
                    // The company currency needs no rate against itself, so its row is skipped.
                    if (EqualHelper.Equal(sourceCurrency, standardCurr))
                    {
                        continue;
                    }

                    GER_GlobalExchangeRatesCentralBanks bank = bankCurrency.CentralBank;
                    string thisBankRefCurr = refCurrencyForBank(bank);

                    Map bankRates = null;
                    if (bankCache.exists(Global.enum2int(bank)))
                    {
                        bankRates = (Map)bankCache.lookup(Global.enum2int(bank));
                    }
                    else
                    {
                        // On failure the map comes back empty, not null, so the exists checks
                        // below simply fail and no rate is added.
                        bankRates = fetchBankRatesMap(bank, dateStr, _decimalPlaces, _apiKey, _serviceTimeout, _useLatest);
                        bankCache.insert(Global.enum2int(bank), bankRates);
                    }

                    decimal finalRate = defaultRate;

                    // In the direct case the bank quotes in the company currency, and the rate is
                    // used as is. With company EUR, a EUR-reference bank and CHF 0.95 in the map,
                    // the result is EUR→CHF 0.95.
                    if (EqualHelper.Equal(thisBankRefCurr, standardCurr) &&
                        bankRates.exists(sourceCurrency))
                    {
                        finalRate = CastHelper.ObjectToReal(bankRates.lookup(sourceCurrency));
                    }
                    else if (EqualHelper.Equal(thisBankRefCurr, sourceCurrency) &&
                             bankRates.exists(standardCurr))
                    {
                        // In the inverse case the bank's reference currency is the pinned currency
                        // itself, so the rate is the reciprocal. For a CHF bank whose map gives
                        // EUR 1.05, the result is 1/1.05 ≈ 0.9523809, which becomes 0.95238 at
                        // five places.
                        decimal fwd = CastHelper.ObjectToReal(bankRates.lookup(standardCurr));
                        if (fwd > 0)
                        {
                            finalRate = 1.0m / fwd;
                        }
                    }

                    if (finalRate > 0)
                    {
                        // Rounding is done here because the reciprocal adds digits beyond what the
                        // service was asked for.
                        finalRate = roundToDecimals(finalRate, _decimalPlaces);
                        // addRate is used instead of createExchangeRateResponse, because this
                        // company-currency pair for a pinned currency would be dropped by the
                        // pinned check.
                        addRate(standardCurr, sourceCurrency, finalRate, iterDate, _response);
                    }
                }

                iterDate = iterDate.AddDays(1);
            }
        }

        /// <summary>
        /// For each day, every bank row with the BaseSource role triggers one provider-specific
        /// call that is parsed into the response. There is no cache, so rows sharing a bank repeat
        /// the call. The row's currency appears only in error messages, and the base is taken from
        /// the JSON.
        /// </summary>
        private void processBaseCurrencySources(IExchangeRateResponse _response, IExchangeRateRequest _request, int _decimalPlaces, string _apiKey, int _serviceTimeout, bool _useLatest)
        {
            System.Exception internalException = null;
            DateTime iterDate = _request.FromDate;
            while (iterDate <= _request.ToDate)
            {
                string dateStr = iterDate.ToString("yyyy-MM-dd");

                // Loop over each central bank configured with the BaseSource role
                GER_CurrencyBank baseCurrencyBank = new GER_CurrencyBank();
                baseCurrencyBank.Search(baseCurrencyBank.__tablehandle());
                PredefinedFunctions.Where(
                    PredefinedFunctions.newBinNode(
                        PredefinedFunctions.newFieldExpr(baseCurrencyBank, GER_CurrencyBank.__k_SourceRole_ID),
                        new valueNode((int)GER_CurrencySourceRole.BaseSource),
                        WhereEqualsOperator),
                    baseCurrencyBank);
                while (baseCurrencyBank.NextRec())
                {
                    string bankBaseCurrency = baseCurrencyBank.CurrencyCode;
                    string bankEnumSymbol = Global.enum2Symbol(Global.enumName2Id("GER_GlobalExchangeRatesCentralBanks"), (int)baseCurrencyBank.CentralBank);

                    string url = PredefinedFunctions.strfmt(RatesServiceBaseAddress + "/v1/historical?decimals=%1&date=%2&provider=%3",
                        new object[] { _decimalPlaces, dateStr, bankEnumSymbol });
                    // The use-latest flag is added to the query as on the other paths.
                    url += _useLatest ? "&latest=true" : "&latest=false";

                    try
                    {
                        HttpWebRequest webRequest = WebRequest.CreateHttp(url);
                        webRequest.Method = HttpWebRequestMethod;
                        webRequest.ContentType = HttpWebRequestContentType;
                        webRequest.Timeout = _serviceTimeout;

                        WebHeaderCollection headers = webRequest.Headers;
                        headers.Add(HttpHeaderApiKey, _apiKey);

                        string jsonResponse = "";
                        using (WebResponse webResponse = webRequest.GetResponse())
                        using (Stream webRespStream = webResponse.GetResponseStream())
                        using (StreamReader streamReader = new StreamReader(webRespStream))
                        {
                            jsonResponse = streamReader.ReadToEnd();
                        }

                        // Parsing goes through createExchangeRateResponse, so pinned
                        // company-currency pairs are dropped here too.
                        parseAllExchangeRates(jsonResponse, iterDate, _response, factory, _useLatest);
                    }
                    catch (System.Exception exception)
                    {
                        // Each row's failure is reported with its currency and provider, and then
                        // the next row is tried.
                        internalException = exception;
                        Global.error(PredefinedFunctions.strfmt("API Error for base %1 (provider %2): %3", new object[] { bankBaseCurrency, bankEnumSymbol, internalException.Message }));
                        CurrencyEventSource.Log.ImportRatesException(PredefinedFunctions.strfmt("API Error for base %1 (provider %2): %3", new object[] { bankBaseCurrency, bankEnumSymbol, internalException.Message }), internalException.StackTrace);
                    }
                }

                iterDate = iterDate.AddDays(1);
            }
        }

        /// <summary>
        /// Fetches one bank's rates for one date as a map from currency to rate. It returns an
        /// empty map when the call fails or the body is empty, and never returns null.
        /// </summary>
        private Map fetchBankRatesMap(GER_GlobalExchangeRatesCentralBanks _bank, string _requestDate, int _decimalPlaces, string _apiKey, int _serviceTimeout, bool _useLatest)
        {
            Map rateMap = new Map(Types.String, Types.Real);
            System.Exception internalException = null;

            string bankEnumSymbol = Global.enum2Symbol(Global.enumName2Id("GER_GlobalExchangeRatesCentralBanks"), (int)_bank);
            string url = PredefinedFunctions.strfmt(RatesServiceBaseAddress + "/v1/historical?decimals=%1&date=%2&provider=%3",
                new object[] { _decimalPlaces, _requestDate, bankEnumSymbol });
            url += _useLatest ? "&latest=true" : "&latest=false";

            try
            {
                HttpWebRequest webRequest = WebRequest.CreateHttp(url);
                webRequest.Method = HttpWebRequestMethod;
                webRequest.ContentType = HttpWebRequestContentType;
                webRequest.Timeout = _serviceTimeout;

                WebHeaderCollection headers = webRequest.Headers;
                headers.Add(HttpHeaderApiKey, _apiKey);

                string jsonResponse = "";
                using (WebResponse webResponse = webRequest.GetResponse())
                using (Stream webRespStream = webResponse.GetResponseStream())
                using (StreamReader streamReader = new StreamReader(webRespStream))
                {
                    jsonResponse = streamReader.ReadToEnd();
                }

                // An empty body is skipped rather than parsed, so the map stays empty.
                if (!EqualHelper.Equal(jsonResponse, ""))
                {
                    parseRatesToMap(jsonResponse, rateMap);
                }
            }
            catch (System.Exception exception)
            {
                internalException = exception;
                Global.error(PredefinedFunctions.strfmt("API Error for provider %1: %2", new object[] { bankEnumSymbol, internalException.Message }));
                CurrencyEventSource.Log.ImportRatesException(PredefinedFunctions.strfmt("API Error for provider %1: %2", new object[] { bankEnumSymbol, internalException.Message }), internalException.StackTrace);
            }

            return rateMap;
        }

        /// <summary>
        /// This is the same streaming walk as parseAllExchangeRates, but it ignores base and date
        /// and fills the map instead of the response. Only positive rates are inserted.
        /// </summary>
        private void parseRatesToMap(string _jsonResponse, Map _rateMap)
        {
            System.Exception internalException = null;
            try
            {
                StringReader sr = new StringReader(_jsonResponse);
                JsonReader reader = new JsonTextReader(sr);

                bool inExchangeRates = false;
                string currentCurrency = "";

                while (reader.Read())
                {
                    if (reader.TokenType == JsonToken.PropertyName && EqualHelper.Equal(reader.Value, "exchangeRates"))
                    {
                        reader.Read();
                        inExchangeRates = true;
                        continue;
                    }

                    if (inExchangeRates)
                    {
                        if (reader.TokenType == JsonToken.PropertyName)
                        {
                            currentCurrency = CastHelper.ObjectToString(reader.Value);
                            reader.Read();
                            decimal rate = (decimal)Convert.ToDouble(reader.Value);
                            if (rate > 0)
                            {
                                _rateMap.insert(currentCurrency, rate);
                            }
                        }

                        // The first EndObject after the rates start ends the walk.
                        if (reader.TokenType == JsonToken.EndObject)
                        {
                            inExchangeRates = false;
                            break;
                        }
                    }
                }
            }
            catch (System.Exception exception)
            {
                // On a parse error, the rates read so far stay in the map.
                internalException = exception;
                Global.error(PredefinedFunctions.strfmt("JSON parsing error: %1", new object[] { internalException.Message }));
                CurrencyEventSource.Log.ImportRatesException(PredefinedFunctions.strfmt("JSON parsing error: %1", new object[] { internalException.Message }), internalException.StackTrace);
            }
        }

        /// <summary>
        /// Adds a pair the same way createExchangeRateResponse does, without the pinned-currency
        /// check. It uses the factory field, so Factory must already be set.
        /// </summary>
        private void addRate(string _fromCurrency, string _toCurrency, decimal _rate, DateTime _exchangeDate, IExchangeRateResponse _response)
        {
            if (_rate > 0)
            {
                IExchangeRateResponseCurrencyPair currencyPair = factory.CreateExchangeRateResponseCurrencyPair();
                currencyPair.FromCurrency = _fromCurrency;
                currencyPair.ToCurrency = _toCurrency;
                currencyPair.ExchangeRateDisplayFactor = ExchangeRateDisplayFactor.One;
                IExchangeRateResponseExchangeRate rateObj = factory.CreateExchangeRateResponseExchangeRate();
                rateObj.ValidFrom = _exchangeDate;
                rateObj.ExchangeRate = _rate;
                currencyPair.AddExchangeRate(rateObj);
                _response.AddOrUpdateCurrencyPair(currencyPair);
            }
        }

        private decimal roundToDecimals(decimal _value, int _decimals)
        {
            // Builds 10 to the power of _decimals by repeated multiplication. A value of 0 or less
            // leaves the multiplier at 1, which rounds to whole units.
            decimal multiplier = 1.0m;
            for (int i = 1; i <= _decimals; i++)
            {
                multiplier = multiplier * 10.0m;
            }
            // Scales up, rounds to a whole number, then scales back. For example, 0.9523809 with 5
            // places becomes 95238.09, then 95238, then 0.95238.
            return PredefinedFunctions.Round(_value * multiplier, 1.0m) / multiplier;
        }

        // Widens a single-date import of this provider to a look-back range ending today
        [Dynamics.AX.Application.Attributes.PreHandlerFor("ExchangeRateImportOperation", "import")]
        public static void GER_widenImportDateRange(XppPrePostArgs _args)
        {
            // This runs before each ExchangeRateImportOperation.import. It changes nothing unless
            // the request argument exists, names this provider, uses a specific date, and the
            // configured look-back is positive.
            string importRequestArgKey = "exchangeRateImportRequest";
            string lookbackDaysKey = LabelHelper.GetLabel("MEM", "Currency_ConfigField_LookbackDays");
            if (!_args.existsArg(importRequestArgKey))
            {
                return;
            }

            // The request object is changed in place, so the import that follows sees the new
            // range.
            ExchangeRateImportRequest importRequest = (ExchangeRateImportRequest)_args.getArg(importRequestArgKey);
            if (!EqualHelper.Equal(importRequest.parmProviderId(), ProviderId) ||
                importRequest.parmImportDateType() != ExchangeRateImportDateType.Specific)
            {
                return;
            }

            // The handler is static and has no framework config, so it builds its own to read the
            // look-back setting.
            IExchangeRateProviderConfig providerConfig = ExchangeRateProviderConfig.construct();
            int lookbackDays = PredefinedFunctions.str2int(providerConfig.GetPropertyValue(ProviderId, lookbackDaysKey));
            if (lookbackDays <= 0)
            {
                return;
            }

            // "Today" is taken in the user's preferred time zone. With a look-back of 3 and today
            // as day 10, the range becomes day 7 to day 10. That is four inclusive days, and the
            // specific date that was chosen is discarded.
            Date utcDate = DateTimeUtil.getSystemDate(DateTimeUtil.getUserPreferredTimeZone());
            importRequest.parmImportDateType(ExchangeRateImportDateType.Range);
            importRequest.parmImportFromDate(MinusHelper.Minus(utcDate, lookbackDays));
            importRequest.parmImportToDate(utcDate);
        }
    }
}
