using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using Microsoft.Dynamics.Ax.Xpp;
using Microsoft.Dynamics.ApplicationSuite.FinancialManagement.Currency.Framework;
using Microsoft.Dynamics.Currency.Instrumentation;
using Newtonsoft.Json;

namespace Dynamics.AX.Application
{
    /// <summary>
    /// The Export attribute offers this class to MEF under the IExchangeRateProvider contract name
    /// and attaches an ExchangeRateProvider metadata entry; both are plain string literals, so a
    /// typo in either only shows up when composition runs.
    /// </summary>
    [CompilerTypeAttribute(default(CompilerElementType))]
    [Export("Microsoft.Dynamics.ApplicationSuite.FinancialManagement.Currency.Framework.IExchangeRateProvider")]
    [ExportMetadata("ExchangeRateProvider", "ExchangeRateProvider.GER_GlobalExchangeRates")]
    public class GER_Provider : XppObjectBase, IExchangeRateProvider
    {

        /// <summary>
        /// Runtime class id, assigned once in the static constructor from the class name and
        /// returned by handle.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static readonly int __k_GER_ProviderId;

        /// <summary>
        /// Framework factory stored by set_Factory_Impl. GetSupportedOptions_Impl,
        /// GetConfigurationDefaults_Impl, GetExchangeRates_Impl and addRate all create objects
        /// through it, so set_Factory has to run first or those calls dereference a null field.
        /// </summary>
        public IExchangeRateProviderFrameworkFactory factory = default;


        /// <summary>
        /// Currency codes read from the GER_CurrencyBank table at the start of each
        /// GetExchangeRates call when the currency-level option is on, and left empty otherwise.
        /// createExchangeRateResponse skips these codes when the response base is the legal-entity
        /// currency, so that processCurrencyLevelSources can supply their rates instead.
        /// </summary>
        public Set currencyLevelPinned = default;

        /// <summary>
        /// Legal-entity standard currency, captured at the start of each GetExchangeRates call and
        /// compared with the response base in createExchangeRateResponse; until the first call it
        /// holds the null string set in __InitFields.
        /// </summary>
        public string currencyLevelLeCurrency = default;


        /// <summary>
        /// Each wrapped method has a pair of optional handlers. The PrePost one runs before the
        /// body and may replace its arguments; the Post one runs after the body and may replace its
        /// return value. When both are null, no argument object is built at all.
        /// </summary>
        public static XppPrePostDelegate get_Name_PrePost;

        public static XppPrePostDelegate get_Name_Post;


        public static XppPrePostDelegate get_Id_PrePost;

        public static XppPrePostDelegate get_Id_Post;


        public static XppPrePostDelegate set_Factory_PrePost;

        public static XppPrePostDelegate set_Factory_Post;


        public static XppPrePostDelegate GetSupportedOptions_PrePost;

        public static XppPrePostDelegate GetSupportedOptions_Post;


        public static XppPrePostDelegate GetConfigurationDefaults_PrePost;

        public static XppPrePostDelegate GetConfigurationDefaults_Post;


        public static XppPrePostDelegate EnumNameForLookup_PrePost;

        public static XppPrePostDelegate EnumNameForLookup_Post;


        public static XppPrePostDelegate ValidateConfigurationDetail_PrePost;

        public static XppPrePostDelegate ValidateConfigurationDetail_Post;


        public static XppPrePostDelegate GetExchangeRates_PrePost;

        public static XppPrePostDelegate GetExchangeRates_Post;


        public static XppPrePostDelegate refCurrencyForBank_PrePost;

        public static XppPrePostDelegate refCurrencyForBank_Post;




        /// <summary>
        /// Per-instance map from method name to a stack of delegate-list positions, with one stack
        /// entry per active call of that method. getCallCounters creates it lazily and the wrappers
        /// remove a method's entry once its stack empties, so it stays null on instances whose
        /// calls never reach the delegate lists.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<string,Stack<int>> __ctorCounters;


        /// <summary>
        /// Constant values filled once by __InitConstantFields from the static constructor and read
        /// through the private properties below.
        /// </summary>
        private static string __k_ProviderId = default;
        private static string __k_HttpWebRequestMethod = default;
        private static string __k_HttpWebRequestContentType = default;
        private static string __k_HttpHeaderApiKey = default;

        /// <summary>
        /// Publisher name passed to every EnterPublisherScope and LeavePublisherScope call; both
        /// calls of a pair use the same scope string, number and name.
        /// </summary>
        private const string PublisherName = "Example Software Ltd";

        #region Constructor, Destructor and Clone methods

        [DebuggerHidden]
        public GER_Provider()
        {
            // Instance setup also makes sure the session-level static flag is in place before any
            // method runs.
            __InitFields();
        }

        #endregion

        #region Fields Initialization
        /// <summary>
        /// Resolves the runtime class id and the constants once per AppDomain. Any failure is
        /// rethrown as an ApplicationException that carries the original as its inner exception;
        /// since the static constructor then failed, later uses of the type throw
        /// TypeInitializationException.
        /// </summary>
        static GER_Provider()
        {
            try
            {
                // Registers the X++ type with the runtime before its id is requested on the next
                // line.
                ReflectionCallHelper.InitializeXppType("GER_Provider");
                __k_GER_ProviderId = PredefinedFunctions.ClassName2Id("GER_Provider");
                __InitConstantFields();
            }
            catch (System.Exception e)
            {
                throw new ApplicationException("InvalidObjectIDAssignment: No ID could be assigned by runtime", e);
            }
        }

        /// <summary>
        /// Constant fields initialization method.
        /// </summary>
        [DebuggerHidden]
        private static void __InitConstantFields()
        {
            // Provider id cut to the ExchangeRateProviderId field length. get_Id returns it and
            // GetExchangeRates passes it as the first argument of every configuration lookup, so
            // stored settings are read under exactly this string.
            __k_ProviderId = EdtHelper.GetEdtStringTruncated("a9dfd1cf-8757-4748-9430-58f2c6286b64", "ExchangeRateProviderId");
            // Every outgoing request is a GET that declares a JSON content type and carries the
            // service key in the header named here.
            __k_HttpWebRequestMethod = "GET";
            __k_HttpWebRequestContentType = "application/json";
            __k_HttpHeaderApiKey = "Subscription-Key";
        }

        /// <summary>
        /// Static fields initialization method.
        /// </summary>
        static void __InitStaticFields()
        {
            // This is to prevent re-initializing static fields
            if (!__k_staticFieldsInitialized)
            {
                // Only the flag is set here; no other per-session static field needs a default,
                // and refCurrencyForBankCounters starts as null.
                __k_staticFieldsInitialized = true;
            }
        }

        /// <summary>
        /// Checks if class-level variables have been initialized.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected static bool __k_staticFieldsInitialized
        {
            // The flag lives in the session variable store under slot 1 of this type's key rather
            // than in a static field, so each session initializes it separately.
            get { return Microsoft.Dynamics.Ax.Xpp.CastHelper.ToBoolean(Microsoft.Dynamics.Ax.Xpp.XppSessionStaticVariableHelper.GetObjectInSession(Microsoft.Dynamics.Ax.Xpp.XppSessionStaticVariableHelper.GetKey((long)typeof(GER_Provider).TypeHandle.Value, 1))); }
            set { Microsoft.Dynamics.Ax.Xpp.XppSessionStaticVariableHelper.SetObjectInSession(Microsoft.Dynamics.Ax.Xpp.XppSessionStaticVariableHelper.GetKey((long)typeof(GER_Provider).TypeHandle.Value, 1), value); }
        }

        /// <summary>
        /// Session-level call counters of the refCurrencyForBank chain.
        /// </summary>
        public static Stack<int> refCurrencyForBankCounters
        {
            get
            {
                __InitStaticFields();
                // Slot 2 of the same session store holds the refCurrencyForBank position stack.
                // Nested calls within one session share it, while other sessions keep their own;
                // it stays null until the wrapper creates it.
                return (Stack<int>)XppSessionStaticVariableHelper.GetObjectInSession(XppSessionStaticVariableHelper.GetKey((long)typeof(GER_Provider).TypeHandle.Value, 2));
            }
            set
            {
                __InitStaticFields();
                XppSessionStaticVariableHelper.SetObjectInSession(XppSessionStaticVariableHelper.GetKey((long)typeof(GER_Provider).TypeHandle.Value, 2), value);
            }
        }

        /// <summary>
        /// Instance fields initialization method.
        /// </summary>
        private void __InitFields()
        {

            // Runs before any instance field is touched so the session statics are in place.
            __InitStaticFields();

            // Holds the X++ null string until GetExchangeRates stores the legal-entity currency.
            currencyLevelLeCurrency = PredefinedFunctions.GetNullString();
        }
        #endregion

        #region Class field properties
        /// <summary>
        /// Read-only accessors over the constants; GetExchangeRates and fetchBankRatesMap read them
        /// for each HTTP request.
        /// </summary>
        private static string ProviderId
        {
            get { return __k_ProviderId; }
        }

        private static string HttpWebRequestMethod
        {
            get { return __k_HttpWebRequestMethod; }
        }

        private static string HttpWebRequestContentType
        {
            get { return __k_HttpWebRequestContentType; }
        }

        private static string HttpHeaderApiKey
        {
            get { return __k_HttpHeaderApiKey; }
        }
        #endregion

        /// <summary>
        /// Returns the runtime class id resolved in the static constructor.
        /// </summary>
        public override int handle()
        {
            return __k_GER_ProviderId;
        }

        #region Instance method wrappers
        [DebuggerHidden]
        public virtual string get_Name()
        {
                    // Routing rule shared by all instance wrappers. If any delegates are listed
                    // for this method, push a start position of 0 on this instance's stack for the
                    // method and let the helper pick the first matching delegate; otherwise run
                    // the body directly. The finally block pops that position even when the call
                    // throws and drops an empty stack, so a later top-level call starts again at
                    // 0.
                    if (GER_ProviderCoCHelper.get_NameList.Count > 0)
                    {
                        Stack<int> __xppThisCounters = default;
                        try
                        {
                            // Nested or re-entrant get_Name calls on the same instance share one
                            // stack, and each pushes its own frame.
                            __xppThisCounters = getCallCounters(nameof(get_Name));
                            __xppThisCounters.Push(0);
                            return GER_ProviderCoCHelper.get_Name(this);
                        }
                        finally
                        {
                            __xppThisCounters.Pop();
                            if (__xppThisCounters.Count <= 0)
                                 __ctorCounters.Remove(nameof(get_Name));
                        }
                    }
                    else
                    {
                        return get_Name_Impl();
                    }
        }

        [DebuggerHidden]
        public virtual string get_Id()
        {
                    if (GER_ProviderCoCHelper.get_IdList.Count > 0)
                    {
                        Stack<int> __xppThisCounters = default;
                        try
                        {
                            __xppThisCounters = getCallCounters(nameof(get_Id));
                            __xppThisCounters.Push(0);
                            return GER_ProviderCoCHelper.get_Id(this);
                        }
                        finally
                        {
                            __xppThisCounters.Pop();
                            if (__xppThisCounters.Count <= 0)
                                 __ctorCounters.Remove(nameof(get_Id));
                        }
                    }
                    else
                    {
                        return get_Id_Impl();
                    }
        }

        [DebuggerHidden]
        public virtual void set_Factory([In] IExchangeRateProviderFrameworkFactory _factory)
        {
                    // When delegates are listed, the factory argument passes to the helper
                    // unchanged; otherwise set_Factory_Impl stores it at once.
                    if (GER_ProviderCoCHelper.set_FactoryList.Count > 0)
                    {
                        Stack<int> __xppThisCounters = default;
                        try
                        {
                            __xppThisCounters = getCallCounters(nameof(set_Factory));
                            __xppThisCounters.Push(0);
                            GER_ProviderCoCHelper.set_Factory(this, _factory);
                        }
                        finally
                        {
                            __xppThisCounters.Pop();
                            if (__xppThisCounters.Count <= 0)
                                 __ctorCounters.Remove(nameof(set_Factory));
                        }
                    }
                    else
                    {
                        set_Factory_Impl(_factory);
                    }
                    return;
        }

        [DebuggerHidden]
        public virtual IExchangeRateProviderSupportedOptions GetSupportedOptions()
        {
                    if (GER_ProviderCoCHelper.GetSupportedOptionsList.Count > 0)
                    {
                        Stack<int> __xppThisCounters = default;
                        try
                        {
                            __xppThisCounters = getCallCounters(nameof(GetSupportedOptions));
                            __xppThisCounters.Push(0);
                            return GER_ProviderCoCHelper.GetSupportedOptions(this);
                        }
                        finally
                        {
                            __xppThisCounters.Pop();
                            if (__xppThisCounters.Count <= 0)
                                 __ctorCounters.Remove(nameof(GetSupportedOptions));
                        }
                    }
                    else
                    {
                        return GetSupportedOptions_Impl();
                    }
        }

        [DebuggerHidden]
        public virtual IExchangeRateProviderConfigDefaults GetConfigurationDefaults()
        {
                    if (GER_ProviderCoCHelper.GetConfigurationDefaultsList.Count > 0)
                    {
                        Stack<int> __xppThisCounters = default;
                        try
                        {
                            __xppThisCounters = getCallCounters(nameof(GetConfigurationDefaults));
                            __xppThisCounters.Push(0);
                            return GER_ProviderCoCHelper.GetConfigurationDefaults(this);
                        }
                        finally
                        {
                            __xppThisCounters.Pop();
                            if (__xppThisCounters.Count <= 0)
                                 __ctorCounters.Remove(nameof(GetConfigurationDefaults));
                        }
                    }
                    else
                    {
                        return GetConfigurationDefaults_Impl();
                    }
        }

        [DebuggerHidden]
        public virtual string EnumNameForLookup([In] string _key)
        {
                    if (GER_ProviderCoCHelper.EnumNameForLookupList.Count > 0)
                    {
                        Stack<int> __xppThisCounters = default;
                        try
                        {
                            __xppThisCounters = getCallCounters(nameof(EnumNameForLookup));
                            __xppThisCounters.Push(0);
                            return GER_ProviderCoCHelper.EnumNameForLookup(this, _key);
                        }
                        finally
                        {
                            __xppThisCounters.Pop();
                            if (__xppThisCounters.Count <= 0)
                                 __ctorCounters.Remove(nameof(EnumNameForLookup));
                        }
                    }
                    else
                    {
                        return EnumNameForLookup_Impl(_key);
                    }
        }

        [DebuggerHidden]
        public virtual bool ValidateConfigurationDetail([In] string _key, [In] string _value)
        {
                    if (GER_ProviderCoCHelper.ValidateConfigurationDetailList.Count > 0)
                    {
                        Stack<int> __xppThisCounters = default;
                        try
                        {
                            __xppThisCounters = getCallCounters(nameof(ValidateConfigurationDetail));
                            __xppThisCounters.Push(0);
                            return GER_ProviderCoCHelper.ValidateConfigurationDetail(this, _key, _value);
                        }
                        finally
                        {
                            __xppThisCounters.Pop();
                            if (__xppThisCounters.Count <= 0)
                                 __ctorCounters.Remove(nameof(ValidateConfigurationDetail));
                        }
                    }
                    else
                    {
                        return ValidateConfigurationDetail_Impl(_key, _value);
                    }
        }

        [DebuggerHidden]
        public virtual IExchangeRateResponse GetExchangeRates([In] IExchangeRateRequest _request, [In] IExchangeRateProviderConfig _config)
        {
                    // The request and configuration objects reach GetExchangeRates_Impl unchanged
                    // unless a listed delegate or the pre handler substitutes them.
                    if (GER_ProviderCoCHelper.GetExchangeRatesList.Count > 0)
                    {
                        Stack<int> __xppThisCounters = default;
                        try
                        {
                            __xppThisCounters = getCallCounters(nameof(GetExchangeRates));
                            __xppThisCounters.Push(0);
                            return GER_ProviderCoCHelper.GetExchangeRates(this, _request, _config);
                        }
                        finally
                        {
                            __xppThisCounters.Pop();
                            if (__xppThisCounters.Count <= 0)
                                 __ctorCounters.Remove(nameof(GetExchangeRates));
                        }
                    }
                    else
                    {
                        return GetExchangeRates_Impl(_request, _config);
                    }
        }

        [DebuggerHidden]
        public static string refCurrencyForBank([In] GER_GlobalExchangeRatesCentralBanks _bank)
        {
                    // The static lookup has no instance, so its position stack lives in the
                    // session property refCurrencyForBankCounters. The stack is created on first
                    // use and set back to null once the outermost call pops its frame.
                    if (GER_ProviderCoCHelper.refCurrencyForBankList.Count > 0)
                    {
                        try
                        {
                            if (refCurrencyForBankCounters == null)
                                refCurrencyForBankCounters = new Stack<int>();
                            refCurrencyForBankCounters.Push(0);
                            // Null is passed as the instance because the helper's static dispatch
                            // never reads it.
                            return GER_ProviderCoCHelper.refCurrencyForBank(null, _bank);
                        }
                        finally
                        {
                            refCurrencyForBankCounters.Pop();
                            if (refCurrencyForBankCounters.Count <= 0)
                                 refCurrencyForBankCounters = null;
                        }
                    }
                    else
                    {
                        return refCurrencyForBank_Impl(_bank);
                    }
        }

        #endregion
        #region Class wrappers

        /// <summary>
        /// Returns the same stack for every call of one method on this instance, creating the
        /// dictionary and the stack on first request. For example, two nested get_Name calls both
        /// receive one stack and push frames 0 and 0 onto it, and the helper advances each frame
        /// independently.
        /// </summary>
        private Stack<int> getCallCounters(string _methodName)
        {
            if (__ctorCounters == null)
                __ctorCounters = new System.Collections.Generic.Dictionary<string, Stack<int>>();

            Stack<int> counters;
            if (__ctorCounters.TryGetValue(_methodName, out counters))
                return counters;

            counters = new Stack<int>();
            __ctorCounters.Add(_methodName, counters);
            return counters;
        }

        #endregion

        /// <summary>
        /// Returns the localized display name from the MEM label file; it needs neither
        /// configuration nor factory.
        /// </summary>
        public string get_Name_Impl()
        {
            XppPrePostArgs args = null;
            bool inPublisherScope = false;
            string ret;
            try
            {
                // Scope entry is remembered so the finally block leaves the scope only if it was
                // actually entered, even when a handler throws.
                inPublisherScope = ManagedSessionState.EnterPublisherScope("class:GER_Provider.get_Name", 1, PublisherName);
                if (get_Name_PrePost != null || get_Name_Post != null)
                {
                    args = new XppPrePostArgs(this);
                    if (get_Name_PrePost != null)
                    {
                        get_Name_PrePost.Invoke(args);
                    }
                }

                ret = LabelHelper.GetLabel("MEM", "Currency_ConfigField_GlobalExchangeRatesName");

                if (get_Name_Post != null)
                {
                    // args is non-null here because the earlier check creates it whenever the Post
                    // handler is set.
                    args.setCalledWhen(XppEventHandlerCalledWhen.Post);
                    args.setReturnValue(ret);
                    get_Name_Post.Invoke(args);
                    ret = CastHelper.ObjectToString(args.getReturnValue());
                }
            }
            finally
            {
                if (inPublisherScope)
                {
                    ManagedSessionState.LeavePublisherScope("class:GER_Provider.get_Name", 1, PublisherName);
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns ProviderId after letting the optional handlers observe or replace it.
        /// </summary>
        public string get_Id_Impl()
        {
            XppPrePostArgs args = null;
            bool inPublisherScope = false;
            string ret;
            try
            {
                inPublisherScope = ManagedSessionState.EnterPublisherScope("class:GER_Provider.get_Id", 1, PublisherName);
                if (get_Id_PrePost != null || get_Id_Post != null)
                {
                    args = new XppPrePostArgs(this);
                    if (get_Id_PrePost != null)
                    {
                        get_Id_PrePost.Invoke(args);
                    }
                }

                ret = ProviderId;

                if (get_Id_Post != null)
                {
                    args.setCalledWhen(XppEventHandlerCalledWhen.Post);
                    args.setReturnValue(ret);
                    get_Id_Post.Invoke(args);
                    ret = CastHelper.ObjectToString(args.getReturnValue());
                }
            }
            finally
            {
                if (inPublisherScope)
                {
                    ManagedSessionState.LeavePublisherScope("class:GER_Provider.get_Id", 1, PublisherName);
                }
            }
            return ret;
        }

        /// <summary>
        /// Stores the factory passed in by the caller; a pre handler may swap the factory before it
        /// is stored, and the Post handler receives the stored value.
        /// </summary>
        public void set_Factory_Impl([In] IExchangeRateProviderFrameworkFactory _factory)
        {
            XppPrePostArgs args = null;
            bool inPublisherScope = false;
            try
            {
                inPublisherScope = ManagedSessionState.EnterPublisherScope("class:GER_Provider.set_Factory", 1, PublisherName);
                if (set_Factory_PrePost != null || set_Factory_Post != null)
                {
                    args = new XppPrePostArgs(this);
                    if (set_Factory_PrePost != null)
                    {
                        args.addArg("_factory", _factory);
                        set_Factory_PrePost.Invoke(args);
                        _factory = (IExchangeRateProviderFrameworkFactory)args.getArg("_factory");
                    }
                }

                factory = _factory;

                if (set_Factory_Post != null)
                {
                    args.setArg("_factory", _factory);
                    args.setCalledWhen(XppEventHandlerCalledWhen.Post);
                    set_Factory_Post.Invoke(args);
                }
            }
            finally
            {
                if (inPublisherScope)
                {
                    ManagedSessionState.LeavePublisherScope("class:GER_Provider.set_Factory", 1, PublisherName);
                }
            }
        }

        public IExchangeRateProviderSupportedOptions GetSupportedOptions_Impl()
        {
            XppPrePostArgs args = null;
            bool inPublisherScope = false;
            IExchangeRateProviderSupportedOptions ret;
            try
            {
                inPublisherScope = ManagedSessionState.EnterPublisherScope("class:GER_Provider.GetSupportedOptions", 1, PublisherName);
                if (GetSupportedOptions_PrePost != null || GetSupportedOptions_Post != null)
                {
                    args = new XppPrePostArgs(this);
                    if (GetSupportedOptions_PrePost != null)
                    {
                        GetSupportedOptions_PrePost.Invoke(args);
                    }
                }

                // Builds the options object through the factory, so factory must already be set.
                IExchangeRateProviderSupportedOptions supportedOptions = factory.CreateExchangeRateProviderSupportedOptions();
                // The provider takes dates but not chosen pairs, has no fixed base currency and
                // returns one rate per day rather than one rate for the whole range; the holiday
                // and previous-day options are off.
                supportedOptions.DoesSupportSpecificCurrencyPairs = false;
                supportedOptions.DoesSupportSpecificDates = true;
                supportedOptions.FixedBaseIsoCurrency = "";
                supportedOptions.SingleRateForDateRange = false;
                supportedOptions.DoesSupportPreventImportOnNationalHoliday = false;
                supportedOptions.DoesSupportExchangeRateFromPreviousDay = false;
                ret = supportedOptions;

                if (GetSupportedOptions_Post != null)
                {
                    args.setCalledWhen(XppEventHandlerCalledWhen.Post);
                    args.setReturnValue(ret);
                    GetSupportedOptions_Post.Invoke(args);
                    ret = (IExchangeRateProviderSupportedOptions)args.getReturnValue();
                }
            }
            finally
            {
                if (inPublisherScope)
                {
                    ManagedSessionState.LeavePublisherScope("class:GER_Provider.GetSupportedOptions", 1, PublisherName);
                }
            }
            return ret;
        }

        public IExchangeRateProviderConfigDefaults GetConfigurationDefaults_Impl()
        {
            XppPrePostArgs args = null;
            bool inPublisherScope = false;
            IExchangeRateProviderConfigDefaults ret;
            try
            {
                inPublisherScope = ManagedSessionState.EnterPublisherScope("class:GER_Provider.GetConfigurationDefaults", 1, PublisherName);
                if (GetConfigurationDefaults_PrePost != null || GetConfigurationDefaults_Post != null)
                {
                    args = new XppPrePostArgs(this);
                    if (GetConfigurationDefaults_PrePost != null)
                    {
                        GetConfigurationDefaults_PrePost.Invoke(args);
                    }
                }

                // Default settings, keyed by localized labels. The same labels are the keys read
                // back in GetExchangeRates and compared in EnumNameForLookup and
                // ValidateConfigurationDetail, so a label change must be made in every one of
                // those places at once.
                IExchangeRateProviderConfigDefaults configDefaults = factory.CreateExchangeRateProviderConfigDefaults();
                // The 5000 default becomes HttpWebRequest.Timeout, which .NET reads as
                // milliseconds, so each request waits up to five seconds.
                configDefaults.AddNameValueConfigurationPair(LabelHelper.GetLabel("CurrencyExchange", "Currency_ConfigField_ServiceTimeout"), "5000");
                configDefaults.AddNameValueConfigurationPair(LabelHelper.GetLabel("MEM", "Currency_ConfigField_GlobalExchangeRatesAPIKey"), "");
                // Default bank setting, stored as the integer of a
                // GER_GlobalExchangeRatesCentralBanks member and checked by
                // ValidateConfigurationDetail through enum2Symbol.
                configDefaults.AddNameValueConfigurationPair(LabelHelper.GetLabel("MEM", "CentralBanks"), "250");
                // Five decimals lies inside the 1 to 10 range enforced by
                // ValidateConfigurationDetail.
                configDefaults.AddNameValueConfigurationPair(LabelHelper.GetLabel("MEM", "Currency_ConfigField_DecimalPlaces"), "5");
                // GetExchangeRates treats these two options as on only when the stored integer is
                // 2, so the defaults of 1 leave both latest-rate and currency-level sourcing off.
                configDefaults.AddNameValueConfigurationPair(LabelHelper.GetLabel("MEM", "Currency_ConfigField_UseLatestAvailableRate"), "1");
                configDefaults.AddNameValueConfigurationPair(LabelHelper.GetLabel("MEM", "Currency_ConfigField_UseCurrencyLevelSource"), "1");
                ret = configDefaults;

                if (GetConfigurationDefaults_Post != null)
                {
                    args.setCalledWhen(XppEventHandlerCalledWhen.Post);
                    args.setReturnValue(ret);
                    GetConfigurationDefaults_Post.Invoke(args);
                    ret = (IExchangeRateProviderConfigDefaults)args.getReturnValue();
                }
            }
            finally
            {
                if (inPublisherScope)
                {
                    ManagedSessionState.LeavePublisherScope("class:GER_Provider.GetConfigurationDefaults", 1, PublisherName);
                }
            }
            return ret;
        }

        /// <summary>
        /// Names the enum that backs a setting. The bank key maps to the bank enum and the two
        /// option keys map to their own enums; every other key, such as the timeout, the API key or
        /// the decimals, yields an empty string.
        /// </summary>
        public string EnumNameForLookup_Impl([In] string _key)
        {
            XppPrePostArgs args = null;
            bool inPublisherScope = false;
            string ret;
            try
            {
                inPublisherScope = ManagedSessionState.EnterPublisherScope("class:GER_Provider.EnumNameForLookup", 1, PublisherName);
                if (EnumNameForLookup_PrePost != null || EnumNameForLookup_Post != null)
                {
                    args = new XppPrePostArgs(this);
                    if (EnumNameForLookup_PrePost != null)
                    {
                        args.addArg("_key", EdtHelper.GetEdtStringTruncated(_key, "ExchangeRateProviderPropertyKey"));
                        EnumNameForLookup_PrePost.Invoke(args);
                        _key = CastHelper.ObjectToString(args.getArg("_key"));
                    }
                }

                // The key is cut to the property-key length before comparing, so any label used as
                // a key must fit within that length or its branch never matches.
                _key = EdtHelper.GetEdtStringTruncated(_key, "ExchangeRateProviderPropertyKey");
                if (EqualHelper.Equal(_key, LabelHelper.GetLabel("MEM", "CentralBanks")))
                {
                    ret = "GER_GlobalExchangeRatesCentralBanks";
                }
                else if (EqualHelper.Equal(_key, LabelHelper.GetLabel("MEM", "Currency_ConfigField_UseLatestAvailableRate")))
                {
                    ret = "GER_LatestAvailableRate";
                }
                else if (EqualHelper.Equal(_key, LabelHelper.GetLabel("MEM", "Currency_ConfigField_UseCurrencyLevelSource")))
                {
                    ret = "GER_CurrencyLevelSourceMode";
                }
                else
                {
                    ret = "";
                }

                if (EnumNameForLookup_Post != null)
                {
                    args.setArg("_key", _key);
                    args.setCalledWhen(XppEventHandlerCalledWhen.Post);
                    args.setReturnValue(ret);
                    EnumNameForLookup_Post.Invoke(args);
                    ret = CastHelper.ObjectToString(args.getReturnValue());
                }
            }
            finally
            {
                if (inPublisherScope)
                {
                    ManagedSessionState.LeavePublisherScope("class:GER_Provider.EnumNameForLookup", 1, PublisherName);
                }
            }
            return ret;
        }

        /// <summary>
        /// Checks one setting per call and reports each failure both to the currency event log and
        /// to the infolog. Keys it does not recognize, such as the timeout and the two options,
        /// pass without a check.
        /// </summary>
        public bool ValidateConfigurationDetail_Impl([In] string _key, [In] string _value)
        {
            XppPrePostArgs args = null;
            bool inPublisherScope = false;
            bool ret;
            try
            {
                inPublisherScope = ManagedSessionState.EnterPublisherScope("class:GER_Provider.ValidateConfigurationDetail", 1, PublisherName);
                if (ValidateConfigurationDetail_PrePost != null || ValidateConfigurationDetail_Post != null)
                {
                    args = new XppPrePostArgs(this);
                    if (ValidateConfigurationDetail_PrePost != null)
                    {
                        args.addArg("_key", EdtHelper.GetEdtStringTruncated(_key, "ExchangeRateProviderPropertyKey"));
                        args.addArg("_value", EdtHelper.GetEdtStringTruncated(_value, "ExchangeRateProviderPropertyValue"));
                        ValidateConfigurationDetail_PrePost.Invoke(args);
                        _key = CastHelper.ObjectToString(args.getArg("_key"));
                        _value = CastHelper.ObjectToString(args.getArg("_value"));
                    }
                }

                bool isValid = true;
                _key = EdtHelper.GetEdtStringTruncated(_key, "ExchangeRateProviderPropertyKey");

                if (EqualHelper.Equal(_key, LabelHelper.GetLabel("MEM", "Currency_ConfigField_DecimalPlaces")))
                {
                    // The value is parsed as an integer and must lie from 1 to 10; for example 5
                    // passes, while 0 or 11 is logged, reported and returns false.
                    int decimalPlaces = PredefinedFunctions.str2int(_value);
                    if (decimalPlaces > 10 || decimalPlaces < 1)
                    {
                        CurrencyEventSource.Log.ImportExchangeRateMark(LabelHelper.GetLabel("MEM", "Currency_ConfigMessage_DecimalPlacesInvalid"));
                        Global.error(LabelHelper.GetLabel("MEM", "Currency_ConfigMessage_DecimalPlacesInvalid"));
                        isValid = false;
                    }
                }
                else if (EqualHelper.Equal(_key, LabelHelper.GetLabel("MEM", "Currency_ConfigField_GlobalExchangeRatesAPIKey")))
                {
                    if (EqualHelper.Equal(_value, ""))
                    {
                        CurrencyEventSource.Log.ImportExchangeRateMark(LabelHelper.GetLabel("MEM", "Currency_ConfigMessage_KeyRequired"));
                        Global.error(LabelHelper.GetLabel("MEM", "Currency_ConfigMessage_KeyRequired"));
                        isValid = false;
                    }
                }
                else if (EqualHelper.Equal(_key, LabelHelper.GetLabel("MEM", "CentralBanks")))
                {
                    // A bank value is accepted when it converts to the bank enum and enum2Symbol
                    // returns a non-empty symbol for it; an exception anywhere in that conversion
                    // counts as invalid.
                    bool isValidBank = false;
                    try
                    {
                        GER_GlobalExchangeRatesCentralBanks bank = (GER_GlobalExchangeRatesCentralBanks)PredefinedFunctions.str2int(_value);
                        string bankSymbol = Global.enum2Symbol(Global.enumName2Id("GER_GlobalExchangeRatesCentralBanks"), (int)bank);
                        if (!EqualHelper.Equal(bankSymbol, ""))
                        {
                            isValidBank = true;
                        }
                    }
                    catch (System.Exception)
                    {
                        isValidBank = false;
                    }

                    if (!isValidBank)
                    {
                        CurrencyEventSource.Log.ImportExchangeRateMark(LabelHelper.GetLabel("MEM", "Currency_ConfigMessage_InvalidProviderValue"));
                        Global.error(LabelHelper.GetLabel("MEM", "Currency_ConfigMessage_InvalidProviderValue"));
                        isValid = false;
                    }
                }

                ret = isValid;

                if (ValidateConfigurationDetail_Post != null)
                {
                    args.setArg("_key", _key);
                    args.setArg("_value", _value);
                    args.setCalledWhen(XppEventHandlerCalledWhen.Post);
                    args.setReturnValue(ret);
                    ValidateConfigurationDetail_Post.Invoke(args);
                    ret = CastHelper.ToBoolean(args.getReturnValue());
                }
            }
            finally
            {
                if (inPublisherScope)
                {
                    ManagedSessionState.LeavePublisherScope("class:GER_Provider.ValidateConfigurationDetail", 1, PublisherName);
                }
            }
            return ret;
        }

        public IExchangeRateResponse GetExchangeRates_Impl([In] IExchangeRateRequest _request, [In] IExchangeRateProviderConfig _config)
        {
            XppPrePostArgs args = null;
            bool inPublisherScope = false;
            IExchangeRateResponse ret;
            try
            {
                // Main import. It reads the settings, builds the pinned set, chooses between
                // GLOBAL mode and single-bank mode, walks every day of the range calling the
                // service, and then optionally adds the pinned currencies from their own banks. A
                // failed request for one day or base is logged and skipped, so the response can
                // hold rates for only part of the range.
                inPublisherScope = ManagedSessionState.EnterPublisherScope("class:GER_Provider.GetExchangeRates", 1, PublisherName);
                if (GetExchangeRates_PrePost != null || GetExchangeRates_Post != null)
                {
                    args = new XppPrePostArgs(this);
                    if (GetExchangeRates_PrePost != null)
                    {
                        args.addArg("_request", _request);
                        args.addArg("_config", _config);
                        GetExchangeRates_PrePost.Invoke(args);
                        _request = (IExchangeRateRequest)args.getArg("_request");
                        _config = (IExchangeRateProviderConfig)args.getArg("_config");
                    }
                }

                System.Exception caughtEx = null;

                // The API key is read under this provider's id and cut to the property-value
                // length; an empty key stops the import with an error before any request is made.
                string apiKey = EdtHelper.GetEdtStringTruncated(_config.GetPropertyValue(get_Id(), LabelHelper.GetLabel("MEM", "Currency_ConfigField_GlobalExchangeRatesAPIKey")), "ExchangeRateProviderPropertyValue");
                if (EqualHelper.Equal(apiKey, ""))
                {
                    CurrencyEventSource.Log.ImportRatesException(LabelHelper.GetLabel("MEM", "Currency_ConfigMessage_KeyRequired"), "");
                    throw XppExceptions.Throw((int)Global.error(LabelHelper.GetLabel("MEM", "Currency_ConfigMessage_KeyRequired")));
                }

                // Decimals, timeout and the two options are parsed with str2int, so they depend on
                // the stored values having the forms set by the defaults and checked by
                // validation.
                string decimalPlacesStr = _config.GetPropertyValue(get_Id(), LabelHelper.GetLabel("MEM", "Currency_ConfigField_DecimalPlaces"));
                int decimalPlaces = PredefinedFunctions.str2int(decimalPlacesStr);
                int serviceTimeout = PredefinedFunctions.str2int(_config.GetPropertyValue(get_Id(), LabelHelper.GetLabel("CurrencyExchange", "Currency_ConfigField_ServiceTimeout")));
                string centralBanks = _config.GetPropertyValue(get_Id(), LabelHelper.GetLabel("MEM", "CentralBanks"));
                // Only the stored value Yes (2) switches either option on.
                bool useLatest = PredefinedFunctions.str2int(_config.GetPropertyValue(get_Id(), LabelHelper.GetLabel("MEM", "Currency_ConfigField_UseLatestAvailableRate"))) == (int)GER_LatestAvailableRate.Yes;
                bool useCurrencyLevelSource = PredefinedFunctions.str2int(_config.GetPropertyValue(get_Id(), LabelHelper.GetLabel("MEM", "Currency_ConfigField_UseCurrencyLevelSource"))) == (int)GER_CurrencyLevelSourceMode.Yes;

                // Both fields are reset on each call so pins from an earlier run do not carry into
                // this one; the set is filled only when the currency-level option is on.
                currencyLevelPinned = new Set(Types.String);
                currencyLevelLeCurrency = CompanyInfoHelper.standardCurrency();

                if (useCurrencyLevelSource)
                {
                    // Every GER_CurrencyBank row adds its currency code; repeated codes collapse
                    // because a Set keeps each value once.
                    GER_CurrencyBank pinnedCurrencyBank = new GER_CurrencyBank();
                    pinnedCurrencyBank.Search(pinnedCurrencyBank.__tablehandle());
                    while (pinnedCurrencyBank.NextRec())
                    {
                        currencyLevelPinned.add(pinnedCurrencyBank.CurrencyCode);
                    }
                }

                // GLOBAL mode is chosen only when the configured bank's enum symbol is exactly
                // GLOBAL. An empty bank setting leaves it off and also leaves the provider
                // parameter out of the single-bank URL.
                bool isGlobalProvider = false;
                if (!EqualHelper.Equal(centralBanks, ""))
                {
                    GER_GlobalExchangeRatesCentralBanks selectedBank = (GER_GlobalExchangeRatesCentralBanks)PredefinedFunctions.str2int(centralBanks);
                    string providerSymbol = Global.enum2Symbol(Global.enumName2Id("GER_GlobalExchangeRatesCentralBanks"), (int)selectedBank);
                    isGlobalProvider = EqualHelper.Equal(providerSymbol, "GLOBAL");
                    Global.info(PredefinedFunctions.strfmt("Provider: %1, isGlobalProvider: %2", new object[] { providerSymbol, isGlobalProvider }));
                }

                // All days, bases and later pinned rates are added into this one response object;
                // baseCurrencies stays empty outside GLOBAL mode.
                IExchangeRateResponse response = factory.CreateExchangeRateResponse();
                Set baseCurrencies = new Set(Types.String);

                if (isGlobalProvider)
                {
                    Global.info("Processing GLOBAL provider with multiple base currencies");
                    // The distinct FromCurrency values of the requested pairs become the bases;
                    // for example pairs USD-EUR, USD-GBP and CHF-EUR yield the bases USD and CHF,
                    // with one request for each per day.
                    System.Collections.IEnumerator pairEnumerator = _request.GetEnumerator();
                    while (pairEnumerator.MoveNext())
                    {
                        IExchangeRateRequestCurrencyPair currencyPair = (IExchangeRateRequestCurrencyPair)pairEnumerator.Current;
                        string fromCurrency = currencyPair.FromCurrency;
                        if (!baseCurrencies.In(fromCurrency))
                        {
                            baseCurrencies.add(fromCurrency);
                            Global.info(PredefinedFunctions.strfmt("Added base currency for GLOBAL provider: %1", new object[] { fromCurrency }));
                        }
                    }

                    // With no pairs in the request, the legal-entity currency becomes the only
                    // base, so at least one request is still made per day.
                    if (baseCurrencies.elements() == 0)
                    {
                        string legalEntityCurrency = CompanyInfoHelper.standardCurrency();
                        baseCurrencies.add(legalEntityCurrency);
                        Global.info(PredefinedFunctions.strfmt("No specific currency pairs found in request, using legal entity default currency: %1", new object[] { legalEntityCurrency }));
                    }
                }

                // Days are walked from FromDate to ToDate inclusive, one calendar day per step;
                // for example a range of day 1 to day 3 gives three iterations, and a ToDate
                // earlier than FromDate gives none.
                DateTime currentDate = _request.FromDate;
                while (currentDate.CompareTo(_request.ToDate) <= 0)
                {
                    string dateStr = currentDate.ToString("yyyy-MM-dd");

                    if (isGlobalProvider)
                    {
                        SetEnumerator baseEnumerator = baseCurrencies.getEnumerator();
                        while (baseEnumerator.Movenext())
                        {
                            string baseCurrency = CastHelper.ObjectToString(baseEnumerator.Current());
                            // The query carries the decimals, the date and the base; the provider
                            // parameter is appended next.
                            string apiUrl = PredefinedFunctions.strfmt("https://api.globalexchangerates.org/v1/historical?decimals=%1&date=%2&base=%3", new object[] { decimalPlaces, dateStr, baseCurrency });
                            // In this branch the symbol is always GLOBAL, since that symbol is
                            // what selected the branch, so every request here names the GLOBAL
                            // provider.
                            GER_GlobalExchangeRatesCentralBanks providerBank = (GER_GlobalExchangeRatesCentralBanks)PredefinedFunctions.str2int(centralBanks);
                            string providerName = Global.enum2Symbol(Global.enumName2Id("GER_GlobalExchangeRatesCentralBanks"), (int)providerBank);
                            apiUrl += PredefinedFunctions.strfmt("&provider=%1", new object[] { providerName });
                            // The latest flag is appended only when the option is on; the parser
                            // still prefers the response date because it is called without its
                            // last argument.
                            if (useLatest)
                            {
                                apiUrl += "&latest=true";
                            }
                            Global.info(PredefinedFunctions.strfmt("GLOBAL provider API URL with base %1: %2", new object[] { baseCurrency, apiUrl }));

                            try
                            {
                                // Each request takes its method, content type and key header from
                                // the constants and the timeout from the settings; the key goes
                                // only into the header, never into the logged URL.
                                HttpWebRequest request = WebRequest.CreateHttp(apiUrl);
                                request.Method = HttpWebRequestMethod;
                                request.ContentType = HttpWebRequestContentType;
                                request.Timeout = serviceTimeout;
                                WebHeaderCollection headers = request.Headers;
                                headers.Add(HttpHeaderApiKey, apiKey);

                                string responseString = PredefinedFunctions.GetNullString();
                                // The response, stream and reader are disposed in reverse order
                                // after the whole body has been read into one string.
                                using (WebResponse webResponse = request.GetResponse())
                                using (Stream responseStream = webResponse.GetResponseStream())
                                using (StreamReader streamReader = new StreamReader(responseStream))
                                {
                                    responseString = streamReader.ReadToEnd();
                                }

                                // Only the first 500 characters of the body go to the infolog,
                                // with the full length shown beside them.
                                Global.info(PredefinedFunctions.strfmt("API Response for base %1 (length %2): %3", new object[] { baseCurrency, PredefinedFunctions.Strlen(responseString), PredefinedFunctions.Substr(responseString, 1, 500) }));
                                // Parsing failures are caught inside parseAllExchangeRates, so
                                // they do not reach the catch below.
                                parseAllExchangeRates(responseString, currentDate, response, factory, useLatest);
                            }
                            catch (System.Exception ex)
                            {
                                // Any failure for this base and day is logged, and the loop moves
                                // on to the next base, so one unreachable base does not stop the
                                // others.
                                caughtEx = ex;
                                string errorMessage = caughtEx.Message;
                                WebException webException = caughtEx as WebException;
                                // For HTTP error statuses the WebException carries the server
                                // response. Its body is appended to the message, and any failure
                                // while reading it is ignored so that the original message is
                                // still reported.
                                if (webException != null && webException.Response != null)
                                {
                                    try
                                    {
                                        using (WebResponse errorResponse = webException.Response)
                                        using (Stream errorStream = errorResponse.GetResponseStream())
                                        using (StreamReader errorReader = new StreamReader(errorStream))
                                        {
                                            string responseBody = errorReader.ReadToEnd();
                                            errorMessage = PredefinedFunctions.strfmt("%1 | Response Body: %2", new object[] { caughtEx.Message, responseBody });
                                        }
                                    }
                                    catch (System.Exception)
                                    {
                                    }
                                }

                                Global.error(PredefinedFunctions.strfmt("API Error for base %1: %2", new object[] { baseCurrency, errorMessage }));
                                CurrencyEventSource.Log.ImportRatesException(PredefinedFunctions.strfmt("API Error for base %1: %2", new object[] { baseCurrency, errorMessage }), caughtEx.StackTrace);
                            }
                        }
                    }
                    else
                    {
                        // Single-bank mode sends one request per day with no base parameter, so
                        // the base of each pair is whatever the service names in the response.
                        string apiUrl = PredefinedFunctions.strfmt("https://api.globalexchangerates.org/v1/historical?decimals=%1&date=%2", new object[] { decimalPlaces, dateStr });
                        // With no bank configured, the provider parameter is left out entirely.
                        if (!EqualHelper.Equal(centralBanks, ""))
                        {
                            GER_GlobalExchangeRatesCentralBanks providerBank = (GER_GlobalExchangeRatesCentralBanks)PredefinedFunctions.str2int(centralBanks);
                            string providerName = Global.enum2Symbol(Global.enumName2Id("GER_GlobalExchangeRatesCentralBanks"), (int)providerBank);
                            apiUrl += PredefinedFunctions.strfmt("&provider=%1", new object[] { providerName });
                        }
                        if (useLatest)
                        {
                            apiUrl += "&latest=true";
                        }
                        Global.info(PredefinedFunctions.strfmt("Standard provider API URL: %1", new object[] { apiUrl }));

                        try
                        {
                            HttpWebRequest request = WebRequest.CreateHttp(apiUrl);
                            request.Method = HttpWebRequestMethod;
                            request.ContentType = HttpWebRequestContentType;
                            request.Timeout = serviceTimeout;
                            WebHeaderCollection headers = request.Headers;
                            headers.Add(HttpHeaderApiKey, apiKey);

                            string responseString = PredefinedFunctions.GetNullString();
                            using (WebResponse webResponse = request.GetResponse())
                            using (Stream responseStream = webResponse.GetResponseStream())
                            using (StreamReader streamReader = new StreamReader(responseStream))
                            {
                                responseString = streamReader.ReadToEnd();
                            }

                            Global.info(PredefinedFunctions.strfmt("API Response (length %1): %2", new object[] { PredefinedFunctions.Strlen(responseString), PredefinedFunctions.Substr(responseString, 1, 500) }));
                            parseAllExchangeRates(responseString, currentDate, response, factory, useLatest);
                        }
                        catch (System.Exception ex)
                        {
                            caughtEx = ex;
                            string errorMessage = caughtEx.Message;
                            WebException webException = caughtEx as WebException;
                            if (webException != null && webException.Response != null)
                            {
                                try
                                {
                                    using (WebResponse errorResponse = webException.Response)
                                    using (Stream errorStream = errorResponse.GetResponseStream())
                                    using (StreamReader errorReader = new StreamReader(errorStream))
                                    {
                                        string responseBody = errorReader.ReadToEnd();
                                        errorMessage = PredefinedFunctions.strfmt("%1 | Response Body: %2", new object[] { caughtEx.Message, responseBody });
                                    }
                                }
                                catch (System.Exception)
                                {
                                }
                            }

                            Global.error(PredefinedFunctions.strfmt("API Error: %1", new object[] { errorMessage }));
                            CurrencyEventSource.Log.ImportRatesException(errorMessage, caughtEx.StackTrace);
                        }
                    }

                    // Advances one day; the loop continues even when every request for the current
                    // day failed.
                    currentDate = currentDate.AddDays(1);
                }

                // Pinned currencies are added only after the main loop, by which time
                // createExchangeRateResponse has already kept them out of the legal-entity-base
                // results.
                if (useCurrencyLevelSource)
                {
                    // Passes the parsed settings on so the bank requests use the same decimals,
                    // key, timeout and latest flag as the main import.
                    processCurrencyLevelSources(_request, response, decimalPlaces, apiKey, serviceTimeout, useLatest);
                }

                ret = response;

                if (GetExchangeRates_Post != null)
                {
                    args.setArg("_request", _request);
                    args.setArg("_config", _config);
                    args.setCalledWhen(XppEventHandlerCalledWhen.Post);
                    args.setReturnValue(ret);
                    GetExchangeRates_Post.Invoke(args);
                    ret = (IExchangeRateResponse)args.getReturnValue();
                }
            }
            finally
            {
                if (inPublisherScope)
                {
                    ManagedSessionState.LeavePublisherScope("class:GER_Provider.GetExchangeRates", 1, PublisherName);
                }
            }
            return ret;
        }

        /// <summary>
        /// Streams through a service response without building a document. It records the base and
        /// date properties as they appear, then turns each property of the exchangeRates object
        /// into one response pair. Base and date only count if they come before exchangeRates,
        /// because the scan stops at the end of that object; otherwise the pairs get an empty base
        /// and the request day.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [OptionalParameterGeneratedMethod()]
        private void parseAllExchangeRates(
        [In] string _jsonResponse,
        [In] DateTime _exchangeDate,
        [In] IExchangeRateResponse _response,
        [In] IExchangeRateProviderFrameworkFactory _factory,
        [In] bool _useRequestDate,
        [In] bool _parseForAllSupportedPairs = true)
        {
            System.Exception caughtEx = default;

            // Callers in this class pass only five arguments, so this flag keeps its default of
            // true and clears _useRequestDate; the response date then wins whenever it parses.
            if (_parseForAllSupportedPairs)
            {
                _useRequestDate = false;
            }

            try{
                System.IO.StringReader reader = new System.IO.StringReader(_jsonResponse);
                Newtonsoft.Json.JsonReader jsonReader = new Newtonsoft.Json.JsonTextReader(reader);

                string baseCurrency = "";
                string apiDate = "";
                DateTime parsedDate = _exchangeDate;
                bool inExchangeRates = false;
                string currentCurrency = "";

                while (jsonReader.Read())
                {
                    // Get base currency
                    if (jsonReader.TokenType == Newtonsoft.Json.JsonToken.PropertyName && EqualHelper.Equal(jsonReader.Value, "base"))
                    {
                        // Advances from the property name to its value token.
                        jsonReader.Read();
                        baseCurrency = CastHelper.ObjectToString(jsonReader.Value);
                    }

                    // Get date from API response
                    if (jsonReader.TokenType == Newtonsoft.Json.JsonToken.PropertyName && EqualHelper.Equal(jsonReader.Value, "date"))
                    {
                        jsonReader.Read();
                        apiDate = CastHelper.ObjectToString(jsonReader.Value);

                        // An unparsable date leaves parsedDate at the request day and produces a
                        // warning instead of failing the parse.
                        if (!_useRequestDate)
                        {
                            try
                            {
                                // DateTime.Parse uses the current culture, so the date string in
                                // the response must be readable in that culture.
                                parsedDate = System.DateTime.Parse(apiDate);
                            }
                            catch (System.Exception)
                            {
                                Global.warning("Could not parse date from API response, using request date");
                            }
                        }
                    }

                    // Start parsing exchange rates
                    if (jsonReader.TokenType == Newtonsoft.Json.JsonToken.PropertyName && EqualHelper.Equal(jsonReader.Value, "exchangeRates"))
                    {
                        // Moves onto the StartObject of exchangeRates; the continue keeps that
                        // token from being tested as a rate entry.
                        jsonReader.Read();
                        inExchangeRates = true;
                        continue;
                    }

                    if (inExchangeRates)
                    {
                        // Each property inside exchangeRates is a currency code followed by its
                        // value token, which is turned into text whether the token is a number or
                        // a string.
                        if (jsonReader.TokenType == Newtonsoft.Json.JsonToken.PropertyName)
                        {
                            currentCurrency = CastHelper.ObjectToString(jsonReader.Value);
                            jsonReader.Read();

                            string rateStr = CastHelper.ObjectToString(jsonReader.Value);

                            // Create exchange rate response for all pairs
                            createExchangeRateResponse(
                                currentCurrency,
                                rateStr,
                                baseCurrency,
                                parsedDate,
                                _response,
                                _factory
                            );
                        }

                        // End of exchangeRates section
                        if (jsonReader.TokenType == Newtonsoft.Json.JsonToken.EndObject && inExchangeRates)
                        {
                            // The first EndObject inside the section closes it and ends the scan,
                            // so nothing after exchangeRates is read.
                            inExchangeRates = false;
                            break;
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Malformed JSON is reported and swallowed; pairs added before the failure stay in
                // the response.
                caughtEx = ex;
                Global.error(PredefinedFunctions.strfmt("JSON parsing error: %1", new object[] { caughtEx.Message }));
                CurrencyEventSource.Log.ImportRatesException(PredefinedFunctions.strfmt("JSON parsing error: %1", new object[] { caughtEx.Message }), caughtEx.StackTrace);
            }
        }

        /// <summary>
        /// Adds one base-to-currency rate to the response after three filters. Pinned currencies
        /// under the legal-entity base are left for processCurrencyLevelSources, text that Str2Num
        /// rejects is reported and dropped, and zero or negative rates are dropped with an info
        /// message. For example, with EUR as the legal-entity currency and USD pinned, a EUR-base
        /// entry for USD is skipped, while a GBP-base entry for USD is added.
        /// </summary>
        private void createExchangeRateResponse(
            [In] string _currencyCode,
            [In] string _rateStr,
            [In] string _baseCurrency,
            [In] DateTime _exchangeDate,
            [In] IExchangeRateResponse _response,
            [In] IExchangeRateProviderFrameworkFactory _factory
        )
        {
            if (EqualHelper.Equal(_baseCurrency, currencyLevelLeCurrency) && currencyLevelPinned.In(_currencyCode))
            {
                return;
            }

            decimal rateVal = 0;
            try
            {
                // Str2Num signals unreadable text with an X++ ErrorException, which is the only
                // exception caught here.
                rateVal = PredefinedFunctions.Str2Num(_rateStr);
            }
            catch (ErrorException)
            {
                Global.error(PredefinedFunctions.strfmt("Failed to convert rate value for %1: %2", new object[] { _currencyCode, _rateStr }));
                return;
            }

            if (rateVal <= 0)
            {
                Global.info(PredefinedFunctions.strfmt("Skipping invalid rate value for %1: %2", new object[] { _currencyCode, rateVal }));
                return;
            }

            // Create exchange rate pair object
            IExchangeRateResponseCurrencyPair currencyPair = _factory.CreateExchangeRateResponseCurrencyPair();
            currencyPair.FromCurrency = _baseCurrency;
            currencyPair.ToCurrency = _currencyCode;
            // Each call builds a fresh pair holding a single dated rate with display factor One;
            // how repeated pairs across days combine is left to AddOrUpdateCurrencyPair.
            currencyPair.ExchangeRateDisplayFactor = Microsoft.Dynamics.ApplicationSuite.FinancialManagement.Currency.ExchangeRateDisplayFactor.One;

            // Create exchange rate object
            IExchangeRateResponseExchangeRate exchangeRateObj = _factory.CreateExchangeRateResponseExchangeRate();
            exchangeRateObj.ValidFrom = _exchangeDate;
            exchangeRateObj.ExchangeRate = rateVal;

            // Add rate to currency pair
            currencyPair.AddExchangeRate(exchangeRateObj);

            // Add currency pair to response
            _response.AddOrUpdateCurrencyPair(currencyPair);

            Global.info(PredefinedFunctions.strfmt("Added exchange rate: %1 -> %2 = %3 for %4",
                    new object[] { _baseCurrency, _currencyCode, rateVal, _exchangeDate.ToString() }));
        }

        // Conversion method for enum to string
        public static string refCurrencyForBank_Impl([In] GER_GlobalExchangeRatesCentralBanks _bank)
        {
            // Returns the currency code a central bank quotes against. Several banks share a code,
            // and any member without a case gives an empty string. processCurrencyLevelSources
            // compares the result with the legal-entity currency and the pinned currency.
            XppPrePostArgs args = null;
            bool inPublisherScope = false;
            // This method is static, so no constructor has run to set up the session statics; it
            // does so here.
            __InitStaticFields();
            string ret;
            try
            {
                inPublisherScope = ManagedSessionState.EnterPublisherScope("class:GER_Provider.refCurrencyForBank", 1, PublisherName);
                if (refCurrencyForBank_PrePost != null || refCurrencyForBank_Post != null)
                {
                    // No instance exists, so the handler arguments are built with a null target.
                    args = new XppPrePostArgs((object)null);
                    if (refCurrencyForBank_PrePost != null)
                    {
                        args.addArg("_bank", _bank);
                        refCurrencyForBank_PrePost.Invoke(args);
                        // A pre handler may swap the bank, which comes back as an integer and is
                        // cast to the enum.
                        _bank = (GER_GlobalExchangeRatesCentralBanks)CastHelper.ObjectToInt(args.getArg("_bank"));
                    }
                }

                switch(_bank)
                {
                    case GER_GlobalExchangeRatesCentralBanks.ECB:
                    case GER_GlobalExchangeRatesCentralBanks.CBOfLithuania:
                    case GER_GlobalExchangeRatesCentralBanks.CBKosovo:
                        ret = "EUR"; break;
                    case GER_GlobalExchangeRatesCentralBanks.BoE:
                    case GER_GlobalExchangeRatesCentralBanks.BoE2:
                        ret = "GBP"; break;
                    case GER_GlobalExchangeRatesCentralBanks.BNS:
                    case GER_GlobalExchangeRatesCentralBanks.BNS2:
                    case GER_GlobalExchangeRatesCentralBanks.BNS3:
                        ret = "CHF"; break;
                    case GER_GlobalExchangeRatesCentralBanks.FederalReserve:
                        ret = "USD"; break;
                    case GER_GlobalExchangeRatesCentralBanks.SARB:
                        ret = "ZAR"; break;
                    case GER_GlobalExchangeRatesCentralBanks.CBOfArgentina:
                        ret = "ARS"; break;
                    case GER_GlobalExchangeRatesCentralBanks.CBOfArmenia:
                        ret = "AMD"; break;
                    case GER_GlobalExchangeRatesCentralBanks.RBA:
                        ret = "AUD"; break;
                    case GER_GlobalExchangeRatesCentralBanks.CBOfAzerbaijan:
                        ret = "AZN"; break;
                    case GER_GlobalExchangeRatesCentralBanks.CBOfBosniaAndHerzegovina:
                        ret = "BAM"; break;
                    case GER_GlobalExchangeRatesCentralBanks.BoT:
                        ret = "BWP"; break;
                    case GER_GlobalExchangeRatesCentralBanks.CBOfBrazil:
                        ret = "BRL"; break;
                    case GER_GlobalExchangeRatesCentralBanks.BoC:
                        ret = "CAD"; break;
                    case GER_GlobalExchangeRatesCentralBanks.CzechNational:
                        ret = "CZK"; break;
                    case GER_GlobalExchangeRatesCentralBanks.DanskNational:
                        ret = "DKK"; break;
                    case GER_GlobalExchangeRatesCentralBanks.CBOfHungary:
                        ret = "HUF"; break;
                    case GER_GlobalExchangeRatesCentralBanks.CBOfIceland:
                        ret = "ISK"; break;
                    case GER_GlobalExchangeRatesCentralBanks.BoIsrael:
                        ret = "ILS"; break;
                    case GER_GlobalExchangeRatesCentralBanks.CBOfMalaysia:
                        ret = "MYR"; break;
                    case GER_GlobalExchangeRatesCentralBanks.BoMexico:
                        ret = "MXN"; break;
                    case GER_GlobalExchangeRatesCentralBanks.BoM:
                        ret = "MAD"; break;
                    case GER_GlobalExchangeRatesCentralBanks.CBOfPhilippines:
                        ret = "PHP"; break;
                    case GER_GlobalExchangeRatesCentralBanks.CBOfPolish:
                        ret = "PLN"; break;
                    case GER_GlobalExchangeRatesCentralBanks.BNR:
                        ret = "RON"; break;
                    case GER_GlobalExchangeRatesCentralBanks.Riksbank:
                        ret = "SEK"; break;
                    case GER_GlobalExchangeRatesCentralBanks.CBOfThailand:
                        ret = "THB"; break;
                    case GER_GlobalExchangeRatesCentralBanks.CBOfTurkey:
                        ret = "TRY"; break;
                    case GER_GlobalExchangeRatesCentralBanks.NBoUkraine:
                        ret = "UAH"; break;
                    case GER_GlobalExchangeRatesCentralBanks.CBOfUzbekistan:
                        ret = "UZS"; break;
                    case GER_GlobalExchangeRatesCentralBanks.CBOfRussia:
                        ret = "RUB"; break;
                    case GER_GlobalExchangeRatesCentralBanks.AMF:
                        ret = "AED"; break;
                    case GER_GlobalExchangeRatesCentralBanks.HKMA:
                        ret = "HKD"; break;
                    case GER_GlobalExchangeRatesCentralBanks.CBOfChile:
                        ret = "CLP"; break;
                    case GER_GlobalExchangeRatesCentralBanks.CBOfDominicanRepublic:
                        ret = "DOP"; break;
                    case GER_GlobalExchangeRatesCentralBanks.CBOfGuatemala:
                        ret = "GTQ"; break;
                    case GER_GlobalExchangeRatesCentralBanks.TurkmenistanNatlBank:
                        ret = "TMT"; break;
                    case GER_GlobalExchangeRatesCentralBanks.MB:
                        ret = "MMK"; break;
                    case GER_GlobalExchangeRatesCentralBanks.NRBNepal:
                        ret = "NPR"; break;
                    case GER_GlobalExchangeRatesCentralBanks.CBOfMoldova:
                        ret = "MDL"; break;
                    case GER_GlobalExchangeRatesCentralBanks.CBOfMacedonia:
                        ret = "MKD"; break;
                    case GER_GlobalExchangeRatesCentralBanks.NBOfTajikistan:
                        ret = "TJS"; break;
                    case GER_GlobalExchangeRatesCentralBanks.CBOfKazakhstan:
                        ret = "KZT"; break;
                    case GER_GlobalExchangeRatesCentralBanks.CBOfCostaRica:
                        ret = "CRC"; break;
                    case GER_GlobalExchangeRatesCentralBanks.BoTunisia:
                        ret = "TND"; break;
                    case GER_GlobalExchangeRatesCentralBanks.CBOfAfghanistan:
                        ret = "AFN"; break;
                    case GER_GlobalExchangeRatesCentralBanks.CBOfGeorgia:
                        ret = "GEL"; break;
                    case GER_GlobalExchangeRatesCentralBanks.CBOfSerbia:
                        ret = "RSD"; break;
                    case GER_GlobalExchangeRatesCentralBanks.BNAngola:
                        ret = "AOA"; break;
                    case GER_GlobalExchangeRatesCentralBanks.BoMozambique:
                        ret = "MZN"; break;
                    case GER_GlobalExchangeRatesCentralBanks.BoK:
                        ret = "KRW"; break;
                    case GER_GlobalExchangeRatesCentralBanks.BNAOfAlbania:
                        ret = "ALL"; break;
                    case GER_GlobalExchangeRatesCentralBanks.CBNigeria:
                        ret = "NGN"; break;
                    case GER_GlobalExchangeRatesCentralBanks.CBOfIndia:
                        ret = "INR"; break;
                    case GER_GlobalExchangeRatesCentralBanks.MAS:
                        ret = "SGD"; break;
                    case GER_GlobalExchangeRatesCentralBanks.NRBSamoa:
                        ret = "WST"; break;
                    case GER_GlobalExchangeRatesCentralBanks.CentralBankOfBermuda:
                        ret = "BMD"; break;
                    case GER_GlobalExchangeRatesCentralBanks.CBOfBurundi:
                        ret = "BIF"; break;
                    case GER_GlobalExchangeRatesCentralBanks.CBOfArubaViaCentralBankOfCuraaoAndSintMaarten:
                        ret = "AWG"; break;
                    case GER_GlobalExchangeRatesCentralBanks.CBOfBelizeViaCentralBankOfBelize:
                        ret = "BZD"; break;
                    case GER_GlobalExchangeRatesCentralBanks.CBOfCubaViaCenterForExportImport:
                        ret = "CUP"; break;
                    case GER_GlobalExchangeRatesCentralBanks.KuwaiFinanceHouse:
                        ret = "KWD"; break;
                    case GER_GlobalExchangeRatesCentralBanks.CBOfAlgeria:
                        ret = "DZD"; break;
                    case GER_GlobalExchangeRatesCentralBanks.NBOfEthiopia:
                        ret = "ETB"; break;
                    case GER_GlobalExchangeRatesCentralBanks.SAMAArabLeague:
                        ret = "SAR"; break;
                    case GER_GlobalExchangeRatesCentralBanks.CBOfBahrain:
                        ret = "BHD"; break;
                    case GER_GlobalExchangeRatesCentralBanks.NoB:
                        ret = "NOK"; break;
                    case GER_GlobalExchangeRatesCentralBanks.BoChina:
                        ret = "CNY"; break;
                    case GER_GlobalExchangeRatesCentralBanks.QCB:
                        ret = "QAR"; break;
                    case GER_GlobalExchangeRatesCentralBanks.CBOfOman:
                        ret = "OMR"; break;
                    case GER_GlobalExchangeRatesCentralBanks.CBOfKenya:
                        ret = "KES"; break;
                    case GER_GlobalExchangeRatesCentralBanks.IDCentralBank:
                        ret = "IDR"; break;
                    case GER_GlobalExchangeRatesCentralBanks.MonetaryAuthorityOfMacao:
                        ret = "MOP"; break;
                    case GER_GlobalExchangeRatesCentralBanks.BanRep:
                        ret = "COP"; break;
                    case GER_GlobalExchangeRatesCentralBanks.CBOfParaguay:
                        ret = "PYG"; break;
                    case GER_GlobalExchangeRatesCentralBanks.CBOfUruguay:
                        ret = "UYU"; break;
                    case GER_GlobalExchangeRatesCentralBanks.BCRivaNicaragua:
                        ret = "NIO"; break;
                    case GER_GlobalExchangeRatesCentralBanks.CBOfBolivia:
                        ret = "BOB"; break;
                    case GER_GlobalExchangeRatesCentralBanks.CBOfHonduras:
                        ret = "HNL"; break;
                    // An empty code can equal neither a non-empty legal-entity currency nor a
                    // non-empty pinned currency, so pinned currencies on such banks get no rate.
                    default:
                        ret = ""; break;
                }

                if (refCurrencyForBank_Post != null)
                {
                    args.setArg("_bank", _bank);
                    args.setCalledWhen(XppEventHandlerCalledWhen.Post);
                    args.setReturnValue(ret);
                    refCurrencyForBank_Post.Invoke(args);
                    ret = CastHelper.ObjectToString(args.getReturnValue());
                }
            }
            finally
            {
                if (inPublisherScope)
                {
                    ManagedSessionState.LeavePublisherScope("class:GER_Provider.refCurrencyForBank", 1, PublisherName);
                }
            }
            return ret;
        }


        /// <summary>
        /// For every day in the range, gives each pinned currency a rate against the legal-entity
        /// currency, taken from its own central bank. Banks are fetched through a per-day cache, so
        /// several currencies on one bank cost one request per day. Two cases give a rate: a bank
        /// quoting against the legal-entity currency gives it directly, and a bank whose own
        /// currency is the pinned one gives the inverse of its legal-entity rate; any other case is
        /// skipped.
        /// </summary>
        private void processCurrencyLevelSources(
            [In] IExchangeRateRequest _request,
            [In] IExchangeRateResponse _response,
            [In] int _decimalPlaces,
            [In] string _apiKey,
            [In] int _serviceTimeout,
            [In] bool _useLatest
        )
        {
            // Zero start value; a rate still at zero after the branches is not added.
            int dummyRateForSameCurr = 0;
            GER_CurrencyBank currencyBank = default;

            try
            {
                // Reads the legal-entity currency again here instead of using
                // currencyLevelLeCurrency; within one GetExchangeRates call both come from the
                // same helper.
                string currLeCurr = CompanyInfoHelper.standardCurrency();
                DateTime targetDate = _request.FromDate;

                while (targetDate.CompareTo(_request.ToDate) <= 0)
                {
                    string dateStr = targetDate.ToString("yyyy-MM-dd");
                    // Cache keyed by the bank enum's integer, holding the currency-to-rate map
                    // returned for that bank. It is created anew each day because rates are
                    // fetched per date.
                    Map rateCache = new Map(Types.Integer, Types.Class); // bank -> (currency -> rate)

                    // A fresh table buffer scans all GER_CurrencyBank rows again for each day.
                    currencyBank = new GER_CurrencyBank();
                    currencyBank.Search(currencyBank.__tablehandle());
                    while (currencyBank.NextRec())
                    {
                        string quotedCurrency = currencyBank.CurrencyCode;
                        // A pin on the legal-entity currency itself would be a rate of that
                        // currency against itself, so it is skipped.
                        if (EqualHelper.Equal(quotedCurrency, currLeCurr))
                            continue; // skip the self rate
                        GER_GlobalExchangeRatesCentralBanks centralBank = currencyBank.CentralBank;
                        // Goes through the static wrapper, so any delegates listed for the bank
                        // lookup apply here too.
                        string referenceCurrency = GER_Provider.refCurrencyForBank(centralBank);
                        Map ratesForTheBank = null;
                        // A bank already fetched for this date is reused, including an empty map
                        // left by a failed request, so a failure is not retried on the same day.
                        if (rateCache.exists(Global.enum2int(centralBank)))
                        {
                            ratesForTheBank = (Map)rateCache.lookup(Global.enum2int(centralBank));
                        }
                        else
                        {
                            // One HTTP request per bank per day, made only for the first pinned
                            // currency that uses that bank.
                            ratesForTheBank = fetchBankRatesMap(centralBank, dateStr, _decimalPlaces, _apiKey, _serviceTimeout, _useLatest);
                            rateCache.insert(Global.enum2int(centralBank), ratesForTheBank);
                        }
                        decimal baseRate = dummyRateForSameCurr;
                        // Worked example with EUR as the legal-entity currency. USD pinned on a
                        // bank that quotes in EUR, with a map value of 1.08, takes 1.08 directly.
                        // USD pinned on a bank that quotes in USD, whose map holds EUR at 0.92,
                        // takes 1 / 0.92 = 1.0869565..., which rounds to 1.08696 with five
                        // decimals.
                        if (EqualHelper.Equal(referenceCurrency, currLeCurr) && ratesForTheBank.exists(quotedCurrency))
                        {
                            // Bank quotes against the legal entity currency
                            baseRate = CastHelper.ObjectToReal(ratesForTheBank.lookup(quotedCurrency));
                        }
                        else if (EqualHelper.Equal(referenceCurrency, quotedCurrency) && ratesForTheBank.exists(currLeCurr))
                        {
                            // Bank quotes the legal entity currency against its own currency: use the inverse
                            decimal rateForRef = CastHelper.ObjectToReal(ratesForTheBank.lookup(currLeCurr));
                            // A non-positive reference rate leaves baseRate at zero, so there is
                            // no division by zero and no rate is added.
                            if (rateForRef > 0)
                                baseRate = 1.0m / rateForRef;
                        }
                        else
                        {
                            // Other cases are skipped
                            continue;
                        }

                        if (baseRate > 0)
                        {
                            // Only this path rounds explicitly; the general rates keep the value
                            // Str2Num read from the response.
                            baseRate = roundToDecimals(baseRate, _decimalPlaces);
                            // addRate is used instead of createExchangeRateResponse because the
                            // latter would drop exactly these pinned currencies.
                            addRate(currLeCurr, quotedCurrency, baseRate, targetDate, _response);
                        }
                    }

                    targetDate = targetDate.AddDays(1);
                }
            }
            finally
            {
                // Disposes the buffer held in currencyBank when the method exits, also on an
                // exception; the null-conditional covers an exception raised before any buffer was
                // created.
                currencyBank?.dispose();
            }
        }



        // Helper function to fetch bank rates into a result Map (Map<Currency, Rate>)
        private Map fetchBankRatesMap(
            [In] GER_GlobalExchangeRatesCentralBanks _bank,
            [In] string _requestDate,
            [In] int _decimalPlaces,
            [In] string _apiKey,
            [In] int _serviceTimeout,
            [In] bool _useLatest
        )
        {
            // Returns a currency-to-rate map for one bank and date. The map is empty when the
            // request or parse fails early, because errors are logged here rather than thrown.
            Map rateMap = new Map(Types.String, Types.Real);
            System.Exception caughtEx = default;
            // The enum symbol, not its integer, goes into the provider query parameter.
            string providerName = Global.enum2Symbol(Global.enumName2Id("GER_GlobalExchangeRatesCentralBanks"), (int)_bank);

            // No base parameter is sent, so the map holds rates against whatever base the service
            // reports for that provider; processCurrencyLevelSources reads them as quoted against
            // the code refCurrencyForBank returns.
            string apiUrl = PredefinedFunctions.strfmt("https://api.globalexchangerates.org/v1/historical?decimals=%1&date=%2&provider=%3",
                                 new object[] { _decimalPlaces, _requestDate, providerName });
            if (_useLatest)
            {
                apiUrl += "&latest=true";
            }

            try
            {
                System.Net.HttpWebRequest request = System.Net.WebRequest.CreateHttp(apiUrl);
                request.Method = HttpWebRequestMethod;
                request.ContentType = HttpWebRequestContentType;
                request.Timeout = _serviceTimeout;
                System.Net.WebHeaderCollection headers = request.Headers;
                headers.Add(HttpHeaderApiKey, _apiKey);

                string responseString = PredefinedFunctions.GetNullString();
                using (System.Net.WebResponse response = request.GetResponse())
                {
                    using (System.IO.Stream responseStream = response.GetResponseStream())
                    {
                        using (System.IO.StreamReader streamReader = new System.IO.StreamReader(responseStream))
                        {
                            responseString = streamReader.ReadToEnd();
                        }
                    }
                }
                // An empty body leaves the map empty instead of being handed to the parser.
                if (!EqualHelper.Equal(responseString, ""))
                    parseRatesToMap(responseString, rateMap);
            }
            catch (System.Exception ex)
            {
                // Unlike the main import, this path does not read the body of an HTTP error
                // response; only the exception message is logged.
                caughtEx = ex;
                Global.error(PredefinedFunctions.strfmt("API Error for provider %1: %2", new object[] { providerName, caughtEx.Message }));
                CurrencyEventSource.Log.ImportRatesException(PredefinedFunctions.strfmt("API Error for provider %1: %2", new object[] { providerName, caughtEx.Message }), caughtEx.StackTrace);
            }
            return rateMap;
        }


        /// <summary>
        /// Fills a map from the exchangeRates object of a response, ignoring base and date, and
        /// stores only positive rates. A value that Str2Num cannot read throws into the catch
        /// below, which ends parsing; entries already stored remain, and later ones are not read.
        /// </summary>
        private void parseRatesToMap([In] string _jsonResponse, [In] Map _rateMap)
        {
            System.Exception caughtEx = default;

            try
            {
                System.IO.StringReader reader = new System.IO.StringReader(_jsonResponse);
                Newtonsoft.Json.JsonReader jsonReader = new Newtonsoft.Json.JsonTextReader(reader);

                bool inExchangeRates = false;
                string currentCurrency = "";

                while (jsonReader.Read())
                {
                    if (jsonReader.TokenType == Newtonsoft.Json.JsonToken.PropertyName && EqualHelper.Equal(jsonReader.Value, "exchangeRates"))
                    {
                        jsonReader.Read();
                        inExchangeRates = true;
                        continue;
                    }

                    if (inExchangeRates)
                    {
                        if (jsonReader.TokenType == Newtonsoft.Json.JsonToken.PropertyName)
                        {
                            currentCurrency = CastHelper.ObjectToString(jsonReader.Value);
                            jsonReader.Read();
                            string rateStr = CastHelper.ObjectToString(jsonReader.Value);
                            decimal rateVal = PredefinedFunctions.Str2Num(rateStr);

                            if (rateVal > 0)
                            {
                                _rateMap.insert(currentCurrency, rateVal);
                            }
                        }

                        // End of exchangeRates section
                        if (jsonReader.TokenType == Newtonsoft.Json.JsonToken.EndObject)
                        {
                            // The first EndObject after the section starts ends the scan.
                            inExchangeRates = false;
                            break;
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                caughtEx = ex;
                Global.error(PredefinedFunctions.strfmt("JSON parsing error: %1", new object[] { caughtEx.Message }));
                CurrencyEventSource.Log.ImportRatesException(PredefinedFunctions.strfmt("JSON parsing error: %1", new object[] { caughtEx.Message }), caughtEx.StackTrace);
            }
        }

        /// <summary>
        /// Same pair construction as createExchangeRateResponse, but without the pinned-currency
        /// filter and using the factory field rather than a parameter; zero or negative rates are
        /// ignored without any message.
        /// </summary>
        private void addRate(
            [In] string _fromCurrency,
            [In] string _toCurrency,
            [In] decimal _rate,
            [In] DateTime _exchangeDate,
            [In] IExchangeRateResponse _response)
        {
            if (_rate > 0)
            {
                IExchangeRateResponseCurrencyPair currencyPair = factory.CreateExchangeRateResponseCurrencyPair();
                currencyPair.FromCurrency = _fromCurrency;
                currencyPair.ToCurrency = _toCurrency;
                currencyPair.ExchangeRateDisplayFactor = Microsoft.Dynamics.ApplicationSuite.FinancialManagement.Currency.ExchangeRateDisplayFactor.One;

                IExchangeRateResponseExchangeRate exchangeRateObj = factory.CreateExchangeRateResponseExchangeRate();
                exchangeRateObj.ValidFrom = _exchangeDate;
                exchangeRateObj.ExchangeRate = _rate;

                currencyPair.AddExchangeRate(exchangeRateObj);
                _response.AddOrUpdateCurrencyPair(currencyPair);

                Global.info(PredefinedFunctions.strfmt("Added exchange rate: %1 -> %2 = %3 for %4",
                            new object[] { _fromCurrency, _toCurrency, _rate, _exchangeDate.ToString() }));
            }
        }

        /// <summary>
        /// Rounds to a number of decimals by scaling up, rounding to a whole unit and scaling back.
        /// For example, 1.0869565 with 5 decimals gives a factor of 100000; 108695.65 rounds to
        /// 108696, and the result is 1.08696. Zero or negative decimal counts leave the factor at
        /// 1, which rounds to a whole number.
        /// </summary>
        private decimal roundToDecimals([In] decimal _value, [In] int _decimals)
        {
            decimal factor = 1.0m;
            int i = 0;

            for (i = 1; i <= _decimals; i++)
            {
                factor *= 10.0m;
            }

            // Round with a step of 1.0 rounds the scaled value to the nearest whole number.
            return PredefinedFunctions.Round(_value * factor, 1.0m) / factor;
        }

        /// <summary>
        /// For each wrapped instance method this holds a list of delegates tried in order and a
        /// parallel list of the types each delegate applies to, plus dispatch methods that choose
        /// the next delegate from the caller's position stack. The static bank lookup keeps no type
        /// list and reads the session stack instead of an instance one.
        /// </summary>
        public class GER_ProviderCoCHelper
        {
            /// <summary>
            /// Each delegate list is paired by index with its type list; the entry at index i of
            /// get_NameList applies only to instances whose type equals or derives from
            /// get_NameTypeList[i].
            /// </summary>
            public static List<GER_Provider.get_NameDelegate> get_NameList = new List<GER_Provider.get_NameDelegate>(4);
            public static List<Type> get_NameTypeList = new List<Type>(4);
            public static List<GER_Provider.get_IdDelegate> get_IdList = new List<GER_Provider.get_IdDelegate>(4);
            public static List<Type> get_IdTypeList = new List<Type>(4);
            public static List<GER_Provider.set_FactoryDelegate> set_FactoryList = new List<GER_Provider.set_FactoryDelegate>(4);
            public static List<Type> set_FactoryTypeList = new List<Type>(4);
            public static List<GER_Provider.GetSupportedOptionsDelegate> GetSupportedOptionsList = new List<GER_Provider.GetSupportedOptionsDelegate>(4);
            public static List<Type> GetSupportedOptionsTypeList = new List<Type>(4);
            public static List<GER_Provider.GetConfigurationDefaultsDelegate> GetConfigurationDefaultsList = new List<GER_Provider.GetConfigurationDefaultsDelegate>(4);
            public static List<Type> GetConfigurationDefaultsTypeList = new List<Type>(4);
            public static List<GER_Provider.EnumNameForLookupDelegate> EnumNameForLookupList = new List<GER_Provider.EnumNameForLookupDelegate>(4);
            public static List<Type> EnumNameForLookupTypeList = new List<Type>(4);
            public static List<GER_Provider.ValidateConfigurationDetailDelegate> ValidateConfigurationDetailList = new List<GER_Provider.ValidateConfigurationDetailDelegate>(4);
            public static List<Type> ValidateConfigurationDetailTypeList = new List<Type>(4);
            public static List<GER_Provider.GetExchangeRatesDelegate> GetExchangeRatesList = new List<GER_Provider.GetExchangeRatesDelegate>(4);
            public static List<Type> GetExchangeRatesTypeList = new List<Type>(4);
            /// <summary>
            /// The static lookup has only a delegate list, because there is no instance type to
            /// match.
            /// </summary>
            public static List<GER_Provider.refCurrencyForBankDelegate> refCurrencyForBankList = new List<GER_Provider.refCurrencyForBankDelegate>(4);

            /// <summary>
            /// Chooses the next delegate for this call. Starting at the position on top of the
            /// stack, it skips entries whose type does not match the instance, then stores the
            /// position after the chosen entry and invokes it. For example, with three entries
            /// where only index 2 matches, a frame at 0 becomes 3 and delegate 2 runs. When nothing
            /// matches, the scanned-to position is kept and get_Name_Impl runs.
            /// </summary>
            [DebuggerHidden]
            public static string get_Name(GER_Provider instance)
            {
                Stack<int> counters = instance.getCallCounters("get_Name");
                // A missing or empty stack means no wrapper frame is active, so the body runs
                // directly.
                if (counters != null && get_NameList != null && counters.Count != 0)
                {
                    int index = counters.Peek();
                    // Once the position reaches the end of the list, no delegates remain and the
                    // body runs.
                    if (index < get_NameList.Count)
                    {
                        // The scan is bounded by the type list's length, while the choice below is
                        // bounded by the delegate list, so both lists have to grow together.
                        while (index < get_NameTypeList.Count
                            && !(instance.GetType().Equals(get_NameTypeList[index]) || instance.GetType().IsSubclassOf(get_NameTypeList[index])))
                        {
                            index++;
                        }
                        // The frame is replaced because Stack has no in-place update; position
                        // index + 1 is where a re-entry from the chosen delegate resumes.
                        counters.Pop();
                        if (index < get_NameList.Count)
                        {
                            counters.Push(index + 1);
                            return get_NameList[index].Invoke(instance);
                        }
                        // Nothing matched, so the scanned-to position is stored before falling
                        // back to the body.
                        counters.Push(index);
                    }
                }
                return instance.get_Name_Impl();
            }

            [DebuggerHidden]
            public static string get_Id(GER_Provider instance)
            {
                // Same selection steps as get_Name, over the get_Id lists.
                Stack<int> counters = instance.getCallCounters("get_Id");
                if (counters != null && get_IdList != null && counters.Count != 0)
                {
                    int index = counters.Peek();
                    if (index < get_IdList.Count)
                    {
                        while (index < get_IdTypeList.Count
                            && !(instance.GetType().Equals(get_IdTypeList[index]) || instance.GetType().IsSubclassOf(get_IdTypeList[index])))
                        {
                            index++;
                        }
                        counters.Pop();
                        if (index < get_IdList.Count)
                        {
                            counters.Push(index + 1);
                            return get_IdList[index].Invoke(instance);
                        }
                        counters.Push(index);
                    }
                }
                return instance.get_Id_Impl();
            }

            [DebuggerHidden]
            public static void set_Factory(GER_Provider instance, IExchangeRateProviderFrameworkFactory arg0)
            {
                Stack<int> counters = instance.getCallCounters("set_Factory");
                if (counters != null && set_FactoryList != null && counters.Count != 0)
                {
                    int index = counters.Peek();
                    if (index < set_FactoryList.Count)
                    {
                        while (index < set_FactoryTypeList.Count
                            && !(instance.GetType().Equals(set_FactoryTypeList[index]) || instance.GetType().IsSubclassOf(set_FactoryTypeList[index])))
                        {
                            index++;
                        }
                        counters.Pop();
                        if (index < set_FactoryList.Count)
                        {
                            counters.Push(index + 1);
                            // No value comes back from set_Factory, so the method returns straight
                            // after invoking the chosen delegate.
                            set_FactoryList[index].Invoke(instance, arg0);
                            return;
                        }
                        counters.Push(index);
                    }
                }
                instance.set_Factory_Impl(arg0);
            }

            [DebuggerHidden]
            public static IExchangeRateProviderSupportedOptions GetSupportedOptions(GER_Provider instance)
            {
                Stack<int> counters = instance.getCallCounters("GetSupportedOptions");
                if (counters != null && GetSupportedOptionsList != null && counters.Count != 0)
                {
                    int index = counters.Peek();
                    if (index < GetSupportedOptionsList.Count)
                    {
                        while (index < GetSupportedOptionsTypeList.Count
                            && !(instance.GetType().Equals(GetSupportedOptionsTypeList[index]) || instance.GetType().IsSubclassOf(GetSupportedOptionsTypeList[index])))
                        {
                            index++;
                        }
                        counters.Pop();
                        if (index < GetSupportedOptionsList.Count)
                        {
                            counters.Push(index + 1);
                            return GetSupportedOptionsList[index].Invoke(instance);
                        }
                        counters.Push(index);
                    }
                }
                return instance.GetSupportedOptions_Impl();
            }

            [DebuggerHidden]
            public static IExchangeRateProviderConfigDefaults GetConfigurationDefaults(GER_Provider instance)
            {
                Stack<int> counters = instance.getCallCounters("GetConfigurationDefaults");
                if (counters != null && GetConfigurationDefaultsList != null && counters.Count != 0)
                {
                    int index = counters.Peek();
                    if (index < GetConfigurationDefaultsList.Count)
                    {
                        while (index < GetConfigurationDefaultsTypeList.Count
                            && !(instance.GetType().Equals(GetConfigurationDefaultsTypeList[index]) || instance.GetType().IsSubclassOf(GetConfigurationDefaultsTypeList[index])))
                        {
                            index++;
                        }
                        counters.Pop();
                        if (index < GetConfigurationDefaultsList.Count)
                        {
                            counters.Push(index + 1);
                            return GetConfigurationDefaultsList[index].Invoke(instance);
                        }
                        counters.Push(index);
                    }
                }
                return instance.GetConfigurationDefaults_Impl();
            }

            [DebuggerHidden]
            public static string EnumNameForLookup(GER_Provider instance, string arg0)
            {
                Stack<int> counters = instance.getCallCounters("EnumNameForLookup");
                if (counters != null && EnumNameForLookupList != null && counters.Count != 0)
                {
                    int index = counters.Peek();
                    if (index < EnumNameForLookupList.Count)
                    {
                        while (index < EnumNameForLookupTypeList.Count
                            && !(instance.GetType().Equals(EnumNameForLookupTypeList[index]) || instance.GetType().IsSubclassOf(EnumNameForLookupTypeList[index])))
                        {
                            index++;
                        }
                        counters.Pop();
                        if (index < EnumNameForLookupList.Count)
                        {
                            counters.Push(index + 1);
                            return EnumNameForLookupList[index].Invoke(instance, arg0);
                        }
                        counters.Push(index);
                    }
                }
                return instance.EnumNameForLookup_Impl(arg0);
            }

            [DebuggerHidden]
            public static bool ValidateConfigurationDetail(GER_Provider instance, string arg0, string arg1)
            {
                Stack<int> counters = instance.getCallCounters("ValidateConfigurationDetail");
                if (counters != null && ValidateConfigurationDetailList != null && counters.Count != 0)
                {
                    int index = counters.Peek();
                    if (index < ValidateConfigurationDetailList.Count)
                    {
                        while (index < ValidateConfigurationDetailTypeList.Count
                            && !(instance.GetType().Equals(ValidateConfigurationDetailTypeList[index]) || instance.GetType().IsSubclassOf(ValidateConfigurationDetailTypeList[index])))
                        {
                            index++;
                        }
                        counters.Pop();
                        if (index < ValidateConfigurationDetailList.Count)
                        {
                            counters.Push(index + 1);
                            return ValidateConfigurationDetailList[index].Invoke(instance, arg0, arg1);
                        }
                        counters.Push(index);
                    }
                }
                return instance.ValidateConfigurationDetail_Impl(arg0, arg1);
            }

            [DebuggerHidden]
            public static IExchangeRateResponse GetExchangeRates(GER_Provider instance, IExchangeRateRequest arg0, IExchangeRateProviderConfig arg1)
            {
                Stack<int> counters = instance.getCallCounters("GetExchangeRates");
                if (counters != null && GetExchangeRatesList != null && counters.Count != 0)
                {
                    int index = counters.Peek();
                    if (index < GetExchangeRatesList.Count)
                    {
                        while (index < GetExchangeRatesTypeList.Count
                            && !(instance.GetType().Equals(GetExchangeRatesTypeList[index]) || instance.GetType().IsSubclassOf(GetExchangeRatesTypeList[index])))
                        {
                            index++;
                        }
                        counters.Pop();
                        if (index < GetExchangeRatesList.Count)
                        {
                            counters.Push(index + 1);
                            // The request and configuration pass unchanged to the chosen delegate.
                            return GetExchangeRatesList[index].Invoke(instance, arg0, arg1);
                        }
                        counters.Push(index);
                    }
                }
                return instance.GetExchangeRates_Impl(arg0, arg1);
            }

            [DebuggerHidden]
            public static string refCurrencyForBank(GER_Provider instance, GER_GlobalExchangeRatesCentralBanks arg0)
            {
                // Takes the next delegate by position alone, with no type scan, and advances the
                // session stack; the instance argument is never read.
                Stack<int> counters = GER_Provider.refCurrencyForBankCounters;
                if (counters != null && refCurrencyForBankList != null && counters.Count != 0)
                {
                    int index = counters.Peek();
                    if (index < refCurrencyForBankList.Count)
                    {
                        GER_Provider.refCurrencyForBankDelegate next = refCurrencyForBankList[index];
                        counters.Pop();
                        counters.Push(index + 1);
                        return next.Invoke(arg0);
                    }
                }
                return GER_Provider.refCurrencyForBank_Impl(arg0);
            }
        }

        /// <summary>
        /// Delegate shapes held by the helper lists: instance methods take the provider as their
        /// first parameter, followed by the method's own arguments, while the static bank lookup
        /// takes only the bank.
        /// </summary>
        public delegate string EnumNameForLookupDelegate(GER_Provider p0, string p1);
        public delegate IExchangeRateProviderConfigDefaults GetConfigurationDefaultsDelegate(GER_Provider p0);
        public delegate IExchangeRateResponse GetExchangeRatesDelegate(GER_Provider p0, IExchangeRateRequest p1, IExchangeRateProviderConfig p2);
        public delegate IExchangeRateProviderSupportedOptions GetSupportedOptionsDelegate(GER_Provider p0);
        public delegate bool ValidateConfigurationDetailDelegate(GER_Provider p0, string p1, string p2);
        public delegate string get_IdDelegate(GER_Provider p0);
        public delegate string get_NameDelegate(GER_Provider p0);
        public delegate string refCurrencyForBankDelegate(GER_GlobalExchangeRatesCentralBanks p0);
        public delegate void set_FactoryDelegate(GER_Provider p0, IExchangeRateProviderFrameworkFactory p1);
    }
}
