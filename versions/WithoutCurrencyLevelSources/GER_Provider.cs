using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using Microsoft.Dynamics.AX.XppExecutionTraces;
using Microsoft.Dynamics.Ax.Xpp;
using Microsoft.Dynamics.ApplicationSuite.FinancialManagement.Currency;
using Microsoft.Dynamics.ApplicationSuite.FinancialManagement.Currency.Framework;
using Microsoft.Dynamics.Currency.Instrumentation;
using Newtonsoft.Json;

namespace Dynamics.AX.Application
{

	#pragma warning disable 1591

	[
	ExportMetadataAttribute("ExchangeRateProvider", "ExchangeRateProvider.GER_GlobalExchangeRates"),
	ExportAttribute("Microsoft.Dynamics.ApplicationSuite.FinancialManagement.Currency.Framework.IExchangeRateProvider")
	]
	public class GER_Provider : XppObjectBase, IExchangeRateProvider
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		public static readonly int __k_GER_ProviderId;

		public IExchangeRateProviderFrameworkFactory factory;

		public static XppPrePostDelegate handler_get_Name_Pre;
		public static XppPrePostDelegate handler_get_Name_Post;

		public static XppPrePostDelegate handler_get_Id_Pre;
		public static XppPrePostDelegate handler_get_Id_Post;

		public static XppPrePostDelegate handler_set_Factory_Pre;
		public static XppPrePostDelegate handler_set_Factory_Post;

		public static XppPrePostDelegate handler_GetSupportedOptions_Pre;
		public static XppPrePostDelegate handler_GetSupportedOptions_Post;

		public static XppPrePostDelegate handler_GetConfigurationDefaults_Pre;
		public static XppPrePostDelegate handler_GetConfigurationDefaults_Post;

		public static XppPrePostDelegate handler_EnumNameForLookup_Pre;
		public static XppPrePostDelegate handler_EnumNameForLookup_Post;

		public static XppPrePostDelegate handler_ValidateConfigurationDetail_Pre;
		public static XppPrePostDelegate handler_ValidateConfigurationDetail_Post;

		public static XppPrePostDelegate handler_GetExchangeRates_Pre;
		public static XppPrePostDelegate handler_GetExchangeRates_Post;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Dictionary<string, Stack<int>> callCounterDictionary;

		private static string __k_ProviderId;
		private static string __k_HttpWebRequestMethod;
		private static string __k_HttpWebRequestContentType;
		private static string __k_HttpHeaderApiKey;

		#region Constructor
		[DebuggerHidden()]
		public GER_Provider()
		{
			this.__InitFields();
		}
		#endregion

		[GeneratedCode("xppc", "7.0.0.0")]
		static GER_Provider()
		{
				try
				{
					ReflectionCallHelper.InitializeXppType("GER_Provider");
					__k_GER_ProviderId = PredefinedFunctions.ClassName2Id("GER_Provider");
					__InitConstantFields();
				}
				catch (System.Exception ex)
				{
					throw new ApplicationException("InvalidObjectIDAssignment: No ID could be assigned by runtime", ex);
				}
		}

		private static string ProviderId
		{
			get
			{
				return __k_ProviderId;
			}
		}

		private static string HttpWebRequestMethod
		{
			get
			{
				return __k_HttpWebRequestMethod;
			}
		}

		private static string HttpWebRequestContentType
		{
			get
			{
				return __k_HttpWebRequestContentType;
			}
		}

		private static string HttpHeaderApiKey
		{
			get
			{
				return __k_HttpHeaderApiKey;
			}
		}

		[DebuggerHidden()]
		private static void __InitConstantFields()
		{
			__k_ProviderId = EdtHelper.GetEdtStringTruncated("a9dfd1cf-8757-4748-9430-58f2c6286b64", "ExchangeRateProviderId");
			__k_HttpWebRequestMethod = "GET";
			__k_HttpWebRequestContentType = "application/json";
			__k_HttpHeaderApiKey = "Subscription-Key";
		}

		private static void __InitStaticFields()
		{
			if (!__k_staticFieldsInitialized)
			{
				__k_staticFieldsInitialized = true;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected static bool __k_staticFieldsInitialized
		{
			get
			{
				object objectInSession = XppSessionStaticVariableHelper.GetObjectInSession(XppSessionStaticVariableHelper.GetKey((long)typeof(GER_Provider).TypeHandle.Value, 1));
				return CastHelper.ToBoolean(objectInSession);
			}
			set
			{
				XppSessionStaticVariableHelper.SetObjectInSession(XppSessionStaticVariableHelper.GetKey((long)typeof(GER_Provider).TypeHandle.Value, 1), value);
			}
		}

		private void __InitFields()
		{
			__InitStaticFields();
		}

		public override int handle()
		{
			return __k_GER_ProviderId;
		}

		string IExchangeRateProvider.Name
		{
			get
			{
				return this.get_Name();
			}
		}

		string IExchangeRateProvider.Id
		{
			get
			{
				return this.get_Id();
			}
		}

		IExchangeRateProviderFrameworkFactory IExchangeRateProvider.Factory
		{
			set
			{
				this.set_Factory(value);
			}
		}

		[DebuggerHidden()]
		public virtual string get_Name()
		{
			#pragma warning disable 162, 219
			if (GER_ProviderCoCHelper.get_NameList.Count > 0)
			{
				Stack<int> localCallCounter_wrap = null;
				try
				{
					localCallCounter_wrap = getCallCounter("get_Name");
					localCallCounter_wrap.Push(0);
					return GER_ProviderCoCHelper.get_Name(this);
				}
				finally
				{
					if (localCallCounter_wrap != null)
					{
						localCallCounter_wrap.Pop();
						if (localCallCounter_wrap.Count <= 0)
						{
							removeCallCounter("get_Name");
						}
					}
				}
			}
			return get_NameOriginal();


			#pragma warning restore 162, 219
		}

        public string get_NameOriginal()
        {
			#pragma warning disable 162, 219
			bool runPostEvent = false;
			XppPrePostArgs eventArgs = null;

			try
			{
				Microsoft_Dynamics_AX_XppExecutionTraces.WriteEventXppMethodEnter("xppSource://Source/GlobalExchangeRates\\AxClass_GER_Provider.xpp", "Dynamics.AX.Application.GER_Provider::get_Name", 22);

				runPostEvent = ManagedSessionState.EnterPublisherScope("class:GER_Provider.get_Name", 91, "Northwind Systems");

				if (handler_get_Name_Pre != null || handler_get_Name_Post != null)
				{
					eventArgs = new XppPrePostArgs(this);
					if (handler_get_Name_Pre != null)
					{
						handler_get_Name_Pre(eventArgs);
					}
				}

				string result = LabelHelper.GetLabel("MEM", "Currency_ConfigField_GlobalExchangeRatesName");

				if (handler_get_Name_Post != null)
				{
					eventArgs.setCalledWhen(XppEventHandlerCalledWhen.Post);
					eventArgs.setReturnValue(result);
					handler_get_Name_Post(eventArgs);
					result = CastHelper.ObjectToString(eventArgs.getReturnValue());
				}
				return result;
			}
			finally
			{
				Microsoft_Dynamics_AX_XppExecutionTraces.WriteEventXppMethodExit("xppSource://Source/GlobalExchangeRates\\AxClass_GER_Provider.xpp", "Dynamics.AX.Application.GER_Provider::get_Name", 22);
				if (runPostEvent)
				{
					ManagedSessionState.LeavePublisherScope("class:GER_Provider.get_Name", 91, "Northwind Systems");
				}
			}


			#pragma warning restore 162, 219
		}

		[DebuggerHidden()]
		public virtual string get_Id()
		{
			#pragma warning disable 162, 219
			if (GER_ProviderCoCHelper.get_IdList.Count > 0)
			{
				Stack<int> localCallCounter_wrap = null;
				try
				{
					localCallCounter_wrap = getCallCounter("get_Id");
					localCallCounter_wrap.Push(0);
					return GER_ProviderCoCHelper.get_Id(this);
				}
				finally
				{
					if (localCallCounter_wrap != null)
					{
						localCallCounter_wrap.Pop();
						if (localCallCounter_wrap.Count <= 0)
						{
							removeCallCounter("get_Id");
						}
					}
				}
			}
			return get_IdOriginal();


			#pragma warning restore 162, 219
		}

        public string get_IdOriginal()
        {
			#pragma warning disable 162, 219
			bool runPostEvent = false;
			XppPrePostArgs eventArgs = null;

			try
			{
				Microsoft_Dynamics_AX_XppExecutionTraces.WriteEventXppMethodEnter("xppSource://Source/GlobalExchangeRates\\AxClass_GER_Provider.xpp", "Dynamics.AX.Application.GER_Provider::get_Id", 27);

				runPostEvent = ManagedSessionState.EnterPublisherScope("class:GER_Provider.get_Id", 91, "Northwind Systems");

				if (handler_get_Id_Pre != null || handler_get_Id_Post != null)
				{
					eventArgs = new XppPrePostArgs(this);
					if (handler_get_Id_Pre != null)
					{
						handler_get_Id_Pre(eventArgs);
					}
				}

				string result = ProviderId;

				if (handler_get_Id_Post != null)
				{
					eventArgs.setCalledWhen(XppEventHandlerCalledWhen.Post);
					eventArgs.setReturnValue(result);
					handler_get_Id_Post(eventArgs);
					result = CastHelper.ObjectToString(eventArgs.getReturnValue());
				}
				return result;
			}
			finally
			{
				Microsoft_Dynamics_AX_XppExecutionTraces.WriteEventXppMethodExit("xppSource://Source/GlobalExchangeRates\\AxClass_GER_Provider.xpp", "Dynamics.AX.Application.GER_Provider::get_Id", 27);
				if (runPostEvent)
				{
					ManagedSessionState.LeavePublisherScope("class:GER_Provider.get_Id", 91, "Northwind Systems");
				}
			}


			#pragma warning restore 162, 219
		}

		[DebuggerHidden()]
		public virtual void set_Factory([In] IExchangeRateProviderFrameworkFactory _factory)
		{
			#pragma warning disable 162, 219
			if (GER_ProviderCoCHelper.set_FactoryList.Count > 0)
			{
				Stack<int> localCallCounter_wrap = null;
				try
				{
					localCallCounter_wrap = getCallCounter("set_Factory");
					localCallCounter_wrap.Push(0);
					GER_ProviderCoCHelper.set_Factory(this, _factory);
					return;
				}
				finally
				{
					if (localCallCounter_wrap != null)
					{
						localCallCounter_wrap.Pop();
						if (localCallCounter_wrap.Count <= 0)
						{
							removeCallCounter("set_Factory");
						}
					}
				}
			}
			set_FactoryOriginal(_factory);
			return;


			#pragma warning restore 162, 219
		}

        public void set_FactoryOriginal([In] IExchangeRateProviderFrameworkFactory _factory)
        {
			#pragma warning disable 162, 219
			bool runPostEvent = false;
			XppPrePostArgs eventArgs = null;

			try
			{
				Microsoft_Dynamics_AX_XppExecutionTraces.WriteEventXppMethodEnter("xppSource://Source/GlobalExchangeRates\\AxClass_GER_Provider.xpp", "Dynamics.AX.Application.GER_Provider::set_Factory", 32);

				runPostEvent = ManagedSessionState.EnterPublisherScope("class:GER_Provider.set_Factory", 91, "Northwind Systems");

				if (handler_set_Factory_Pre != null || handler_set_Factory_Post != null)
				{
					eventArgs = new XppPrePostArgs(this);
					if (handler_set_Factory_Pre != null)
					{
						eventArgs.addArg("_factory", _factory);
						handler_set_Factory_Pre(eventArgs);
						_factory = (IExchangeRateProviderFrameworkFactory)eventArgs.getArg("_factory");
					}
				}

				factory = _factory;

				if (handler_set_Factory_Post != null)
				{
					eventArgs.setArg("_factory", _factory);
					eventArgs.setCalledWhen(XppEventHandlerCalledWhen.Post);
					handler_set_Factory_Post(eventArgs);
				}
			}
			finally
			{
				Microsoft_Dynamics_AX_XppExecutionTraces.WriteEventXppMethodExit("xppSource://Source/GlobalExchangeRates\\AxClass_GER_Provider.xpp", "Dynamics.AX.Application.GER_Provider::set_Factory", 32);
				if (runPostEvent)
				{
					ManagedSessionState.LeavePublisherScope("class:GER_Provider.set_Factory", 91, "Northwind Systems");
				}
			}


			#pragma warning restore 162, 219
		}

		[DebuggerHidden()]
		public virtual IExchangeRateProviderSupportedOptions GetSupportedOptions()
		{
			#pragma warning disable 162, 219
			if (GER_ProviderCoCHelper.GetSupportedOptionsList.Count > 0)
			{
				Stack<int> localCallCounter_wrap = null;
				try
				{
					localCallCounter_wrap = getCallCounter("GetSupportedOptions");
					localCallCounter_wrap.Push(0);
					return GER_ProviderCoCHelper.GetSupportedOptions(this);
				}
				finally
				{
					if (localCallCounter_wrap != null)
					{
						localCallCounter_wrap.Pop();
						if (localCallCounter_wrap.Count <= 0)
						{
							removeCallCounter("GetSupportedOptions");
						}
					}
				}
			}
			return GetSupportedOptionsOriginal();


			#pragma warning restore 162, 219
		}

        public IExchangeRateProviderSupportedOptions GetSupportedOptionsOriginal()
        {
			#pragma warning disable 162, 219
			bool runPostEvent = false;
			XppPrePostArgs eventArgs = null;

			try
			{
				Microsoft_Dynamics_AX_XppExecutionTraces.WriteEventXppMethodEnter("xppSource://Source/GlobalExchangeRates\\AxClass_GER_Provider.xpp", "Dynamics.AX.Application.GER_Provider::GetSupportedOptions", 46);

				runPostEvent = ManagedSessionState.EnterPublisherScope("class:GER_Provider.GetSupportedOptions", 91, "Northwind Systems");

				if (handler_GetSupportedOptions_Pre != null || handler_GetSupportedOptions_Post != null)
				{
					eventArgs = new XppPrePostArgs(this);
					if (handler_GetSupportedOptions_Pre != null)
					{
						handler_GetSupportedOptions_Pre(eventArgs);
					}
				}

				IExchangeRateProviderSupportedOptions result = factory.CreateExchangeRateProviderSupportedOptions();
				result.DoesSupportSpecificCurrencyPairs = CastHelper.ToBoolean(0);
				result.DoesSupportSpecificDates = CastHelper.ToBoolean(1);
				result.FixedBaseIsoCurrency = "";
				result.SingleRateForDateRange = CastHelper.ToBoolean(0);
				result.DoesSupportPreventImportOnNationalHoliday = CastHelper.ToBoolean(0);
				result.DoesSupportExchangeRateFromPreviousDay = CastHelper.ToBoolean(0);

				if (handler_GetSupportedOptions_Post != null)
				{
					eventArgs.setCalledWhen(XppEventHandlerCalledWhen.Post);
					eventArgs.setReturnValue(result);
					handler_GetSupportedOptions_Post(eventArgs);
					result = (IExchangeRateProviderSupportedOptions)eventArgs.getReturnValue();
				}
				return result;
			}
			finally
			{
				Microsoft_Dynamics_AX_XppExecutionTraces.WriteEventXppMethodExit("xppSource://Source/GlobalExchangeRates\\AxClass_GER_Provider.xpp", "Dynamics.AX.Application.GER_Provider::GetSupportedOptions", 46);
				if (runPostEvent)
				{
					ManagedSessionState.LeavePublisherScope("class:GER_Provider.GetSupportedOptions", 91, "Northwind Systems");
				}
			}


			#pragma warning restore 162, 219
		}

		[DebuggerHidden()]
		public virtual IExchangeRateProviderConfigDefaults GetConfigurationDefaults()
		{
			#pragma warning disable 162, 219
			if (GER_ProviderCoCHelper.GetConfigurationDefaultsList.Count > 0)
			{
				Stack<int> localCallCounter_wrap = null;
				try
				{
					localCallCounter_wrap = getCallCounter("GetConfigurationDefaults");
					localCallCounter_wrap.Push(0);
					return GER_ProviderCoCHelper.GetConfigurationDefaults(this);
				}
				finally
				{
					if (localCallCounter_wrap != null)
					{
						localCallCounter_wrap.Pop();
						if (localCallCounter_wrap.Count <= 0)
						{
							removeCallCounter("GetConfigurationDefaults");
						}
					}
				}
			}
			return GetConfigurationDefaultsOriginal();


			#pragma warning restore 162, 219
		}

        public IExchangeRateProviderConfigDefaults GetConfigurationDefaultsOriginal()
        {
			#pragma warning disable 162, 219
			bool runPostEvent = false;
			XppPrePostArgs eventArgs = null;

			try
			{
				Microsoft_Dynamics_AX_XppExecutionTraces.WriteEventXppMethodEnter("xppSource://Source/GlobalExchangeRates\\AxClass_GER_Provider.xpp", "Dynamics.AX.Application.GER_Provider::GetConfigurationDefaults", 56);

				runPostEvent = ManagedSessionState.EnterPublisherScope("class:GER_Provider.GetConfigurationDefaults", 91, "Northwind Systems");

				if (handler_GetConfigurationDefaults_Pre != null || handler_GetConfigurationDefaults_Post != null)
				{
					eventArgs = new XppPrePostArgs(this);
					if (handler_GetConfigurationDefaults_Pre != null)
					{
						handler_GetConfigurationDefaults_Pre(eventArgs);
					}
				}

				IExchangeRateProviderConfigDefaults result = factory.CreateExchangeRateProviderConfigDefaults();
				result.AddNameValueConfigurationPair(LabelHelper.GetLabel("CurrencyExchange", "Currency_ConfigField_ServiceTimeout"), "5000");
				result.AddNameValueConfigurationPair(LabelHelper.GetLabel("MEM", "Currency_ConfigField_GlobalExchangeRatesAPIKey"), "");
				result.AddNameValueConfigurationPair(LabelHelper.GetLabel("MEM", "CentralBanks"), "250");
				result.AddNameValueConfigurationPair(LabelHelper.GetLabel("MEM", "Currency_ConfigField_DecimalPlaces"), "5");

				if (handler_GetConfigurationDefaults_Post != null)
				{
					eventArgs.setCalledWhen(XppEventHandlerCalledWhen.Post);
					eventArgs.setReturnValue(result);
					handler_GetConfigurationDefaults_Post(eventArgs);
					result = (IExchangeRateProviderConfigDefaults)eventArgs.getReturnValue();
				}
				return result;
			}
			finally
			{
				Microsoft_Dynamics_AX_XppExecutionTraces.WriteEventXppMethodExit("xppSource://Source/GlobalExchangeRates\\AxClass_GER_Provider.xpp", "Dynamics.AX.Application.GER_Provider::GetConfigurationDefaults", 56);
				if (runPostEvent)
				{
					ManagedSessionState.LeavePublisherScope("class:GER_Provider.GetConfigurationDefaults", 91, "Northwind Systems");
				}
			}


			#pragma warning restore 162, 219
		}

		[DebuggerHidden()]
		public virtual string EnumNameForLookup([In] string _key)
		{
			#pragma warning disable 162, 219
			if (GER_ProviderCoCHelper.EnumNameForLookupList.Count > 0)
			{
				Stack<int> localCallCounter_wrap = null;
				try
				{
					localCallCounter_wrap = getCallCounter("EnumNameForLookup");
					localCallCounter_wrap.Push(0);
					return GER_ProviderCoCHelper.EnumNameForLookup(this, _key);
				}
				finally
				{
					if (localCallCounter_wrap != null)
					{
						localCallCounter_wrap.Pop();
						if (localCallCounter_wrap.Count <= 0)
						{
							removeCallCounter("EnumNameForLookup");
						}
					}
				}
			}
			return EnumNameForLookupOriginal(_key);


			#pragma warning restore 162, 219
		}

        public string EnumNameForLookupOriginal([In] string _key)
        {
			#pragma warning disable 162, 219
			bool runPostEvent = false;
			XppPrePostArgs eventArgs = null;

			try
			{
				Microsoft_Dynamics_AX_XppExecutionTraces.WriteEventXppMethodEnter("xppSource://Source/GlobalExchangeRates\\AxClass_GER_Provider.xpp", "Dynamics.AX.Application.GER_Provider::EnumNameForLookup", 66);

				runPostEvent = ManagedSessionState.EnterPublisherScope("class:GER_Provider.EnumNameForLookup", 91, "Northwind Systems");

				if (handler_EnumNameForLookup_Pre != null || handler_EnumNameForLookup_Post != null)
				{
					eventArgs = new XppPrePostArgs(this);
					if (handler_EnumNameForLookup_Pre != null)
					{
						eventArgs.addArg("_key", EdtHelper.GetEdtStringTruncated(_key, "ExchangeRateProviderPropertyKey"));
						handler_EnumNameForLookup_Pre(eventArgs);
						_key = CastHelper.ObjectToString(eventArgs.getArg("_key"));
					}
				}

				_key = EdtHelper.GetEdtStringTruncated(_key, "ExchangeRateProviderPropertyKey");
				string result;
				if (EqualHelper.Equal(_key, LabelHelper.GetLabel("MEM", "CentralBanks")))
				{
					result = "GER_GlobalExchangeRatesCentralBanks";
				}
				else
				{
					result = "";
				}

				if (handler_EnumNameForLookup_Post != null)
				{
					eventArgs.setArg("_key", _key);
					eventArgs.setCalledWhen(XppEventHandlerCalledWhen.Post);
					eventArgs.setReturnValue(result);
					handler_EnumNameForLookup_Post(eventArgs);
					result = CastHelper.ObjectToString(eventArgs.getReturnValue());
				}
				return result;
			}
			finally
			{
				Microsoft_Dynamics_AX_XppExecutionTraces.WriteEventXppMethodExit("xppSource://Source/GlobalExchangeRates\\AxClass_GER_Provider.xpp", "Dynamics.AX.Application.GER_Provider::EnumNameForLookup", 66);
				if (runPostEvent)
				{
					ManagedSessionState.LeavePublisherScope("class:GER_Provider.EnumNameForLookup", 91, "Northwind Systems");
				}
			}


			#pragma warning restore 162, 219
		}

		[DebuggerHidden()]
		public virtual bool ValidateConfigurationDetail([In] string _key, [In] string _value)
		{
			#pragma warning disable 162, 219
			if (GER_ProviderCoCHelper.ValidateConfigurationDetailList.Count > 0)
			{
				Stack<int> localCallCounter_wrap = null;
				try
				{
					localCallCounter_wrap = getCallCounter("ValidateConfigurationDetail");
					localCallCounter_wrap.Push(0);
					return GER_ProviderCoCHelper.ValidateConfigurationDetail(this, _key, _value);
				}
				finally
				{
					if (localCallCounter_wrap != null)
					{
						localCallCounter_wrap.Pop();
						if (localCallCounter_wrap.Count <= 0)
						{
							removeCallCounter("ValidateConfigurationDetail");
						}
					}
				}
			}
			return ValidateConfigurationDetailOriginal(_key, _value);


			#pragma warning restore 162, 219
		}

        public bool ValidateConfigurationDetailOriginal([In] string _key, [In] string _value)
        {
			#pragma warning disable 162, 219
			bool runPostEvent = false;
			XppPrePostArgs eventArgs = null;

			try
			{
				Microsoft_Dynamics_AX_XppExecutionTraces.WriteEventXppMethodEnter("xppSource://Source/GlobalExchangeRates\\AxClass_GER_Provider.xpp", "Dynamics.AX.Application.GER_Provider::ValidateConfigurationDetail", 124);

				runPostEvent = ManagedSessionState.EnterPublisherScope("class:GER_Provider.ValidateConfigurationDetail", 91, "Northwind Systems");

				if (handler_ValidateConfigurationDetail_Pre != null || handler_ValidateConfigurationDetail_Post != null)
				{
					eventArgs = new XppPrePostArgs(this);
					if (handler_ValidateConfigurationDetail_Pre != null)
					{
						eventArgs.addArg("_key", EdtHelper.GetEdtStringTruncated(_key, "ExchangeRateProviderPropertyKey"));
						eventArgs.addArg("_value", EdtHelper.GetEdtStringTruncated(_value, "ExchangeRateProviderPropertyValue"));
						handler_ValidateConfigurationDetail_Pre(eventArgs);
						_key = CastHelper.ObjectToString(eventArgs.getArg("_key"));
						_value = CastHelper.ObjectToString(eventArgs.getArg("_value"));
					}
				}

				bool result = CastHelper.ToBoolean(1);
				_key = EdtHelper.GetEdtStringTruncated(_key, "ExchangeRateProviderPropertyKey");
				string keyToCheck = _key;
				if (EqualHelper.Equal(keyToCheck, LabelHelper.GetLabel("MEM", "Currency_ConfigField_DecimalPlaces")))
				{
					if (PredefinedFunctions.str2int(_value) < 1 || PredefinedFunctions.str2int(_value) > 10)
					{
						CurrencyEventSource.Log.ImportExchangeRateMark(LabelHelper.GetLabel("MEM", "Currency_ConfigMessage_DecimalPlacesInvalid"));
						Global.error(LabelHelper.GetLabel("MEM", "Currency_ConfigMessage_DecimalPlacesInvalid"));
						result = CastHelper.ToBoolean(0);
					}
				}
				else if (EqualHelper.Equal(keyToCheck, LabelHelper.GetLabel("MEM", "Currency_ConfigField_GlobalExchangeRatesAPIKey")))
				{
					if (EqualHelper.Equal(_value, ""))
					{
						CurrencyEventSource.Log.ImportExchangeRateMark(LabelHelper.GetLabel("MEM", "Currency_ConfigMessage_KeyRequired"));
						Global.error(LabelHelper.GetLabel("MEM", "Currency_ConfigMessage_KeyRequired"));
						result = CastHelper.ToBoolean(0);
					}
				}
				else if (EqualHelper.Equal(keyToCheck, LabelHelper.GetLabel("MEM", "CentralBanks")))
				{
					GER_GlobalExchangeRatesCentralBanks val = default(GER_GlobalExchangeRatesCentralBanks);
					bool _isValid = false;
					IntPtr tryHandle = IntPtr.Zero;
					int tryLevel = 0;
					int savedRetryCount = PredefinedFunctions.SwapOutRetryCount();
					int tryState = PredefinedFunctions.TryStart(ref tryHandle);
					try
					{
						tryLevel = PredefinedFunctions.TryBlockLevelCount();
						try
						{
							PredefinedFunctions.EnterTryBlock();
							val = (GER_GlobalExchangeRatesCentralBanks)PredefinedFunctions.str2int(_value);
							string _enumValue = Global.enum2Symbol(Global.enumName2Id("GER_GlobalExchangeRatesCentralBanks"), (int)val);
							if (!EqualHelper.Equal(_enumValue, ""))
							{
								_isValid = true;
							}
						}
						catch (System.Exception ex)
						{
							PredefinedFunctions.SetTryBlockLevelCount(tryLevel);
							CLRInterop.setCLRException(ex);
							PredefinedFunctions.ttsabort();
							if (tryState != 0)
							{
								throw;
							}
							_isValid = false;
						}
					}
					finally
					{
						PredefinedFunctions.delprefix(tryHandle);
						PredefinedFunctions.SetTryBlockLevelCount(tryLevel);
						PredefinedFunctions.ReplaceRetryCount(savedRetryCount);
					}

					if (!_isValid)
					{
						CurrencyEventSource.Log.ImportExchangeRateMark(LabelHelper.GetLabel("MEM", "Currency_ConfigMessage_InvalidProviderValue"));
						Global.error(LabelHelper.GetLabel("MEM", "Currency_ConfigMessage_InvalidProviderValue"));
						result = CastHelper.ToBoolean(0);
					}
				}

				if (handler_ValidateConfigurationDetail_Post != null)
				{
					eventArgs.setArg("_key", _key);
					eventArgs.setArg("_value", _value);
					eventArgs.setCalledWhen(XppEventHandlerCalledWhen.Post);
					eventArgs.setReturnValue(result);
					handler_ValidateConfigurationDetail_Post(eventArgs);
					result = CastHelper.ToBoolean(eventArgs.getReturnValue());
				}
				return result;
			}
			finally
			{
				Microsoft_Dynamics_AX_XppExecutionTraces.WriteEventXppMethodExit("xppSource://Source/GlobalExchangeRates\\AxClass_GER_Provider.xpp", "Dynamics.AX.Application.GER_Provider::ValidateConfigurationDetail", 124);
				if (runPostEvent)
				{
					ManagedSessionState.LeavePublisherScope("class:GER_Provider.ValidateConfigurationDetail", 91, "Northwind Systems");
				}
			}


			#pragma warning restore 162, 219
		}

		[DebuggerHidden()]
		public virtual IExchangeRateResponse GetExchangeRates([In] IExchangeRateRequest _request, [In] IExchangeRateProviderConfig _config)
		{
			#pragma warning disable 162, 219
			if (GER_ProviderCoCHelper.GetExchangeRatesList.Count > 0)
			{
				Stack<int> localCallCounter_wrap = null;
				try
				{
					localCallCounter_wrap = getCallCounter("GetExchangeRates");
					localCallCounter_wrap.Push(0);
					return GER_ProviderCoCHelper.GetExchangeRates(this, _request, _config);
				}
				finally
				{
					if (localCallCounter_wrap != null)
					{
						localCallCounter_wrap.Pop();
						if (localCallCounter_wrap.Count <= 0)
						{
							removeCallCounter("GetExchangeRates");
						}
					}
				}
			}
			return GetExchangeRatesOriginal(_request, _config);


			#pragma warning restore 162, 219
		}

        public IExchangeRateResponse GetExchangeRatesOriginal([In] IExchangeRateRequest _request, [In] IExchangeRateProviderConfig _config)
        {
			#pragma warning disable 162, 219
			bool runPostEvent = false;
			XppPrePostArgs eventArgs = null;

			try
			{
				Microsoft_Dynamics_AX_XppExecutionTraces.WriteEventXppMethodEnter("xppSource://Source/GlobalExchangeRates\\AxClass_GER_Provider.xpp", "Dynamics.AX.Application.GER_Provider::GetExchangeRates", 377);

				runPostEvent = ManagedSessionState.EnterPublisherScope("class:GER_Provider.GetExchangeRates", 91, "Northwind Systems");

				if (handler_GetExchangeRates_Pre != null || handler_GetExchangeRates_Post != null)
				{
					eventArgs = new XppPrePostArgs(this);
					if (handler_GetExchangeRates_Pre != null)
					{
						eventArgs.addArg("_request", _request);
						eventArgs.addArg("_config", _config);
						handler_GetExchangeRates_Pre(eventArgs);
						_request = (IExchangeRateRequest)eventArgs.getArg("_request");
						_config = (IExchangeRateProviderConfig)eventArgs.getArg("_config");
					}
				}

				System.Exception _ex = null;
				string _key = EdtHelper.GetEdtStringTruncated(_config.GetPropertyValue(get_Id(), LabelHelper.GetLabel("MEM", "Currency_ConfigField_GlobalExchangeRatesAPIKey")), "ExchangeRateProviderPropertyValue");

				if (EqualHelper.Equal(_key, ""))
				{
					CurrencyEventSource.Log.ImportRatesException(LabelHelper.GetLabel("MEM", "Currency_ConfigMessage_KeyRequired"), "");
					throw XppExceptions.Throw((int)Global.error(LabelHelper.GetLabel("MEM", "Currency_ConfigMessage_KeyRequired")));
				}

				string _decimalsStr = _config.GetPropertyValue(get_Id(), LabelHelper.GetLabel("MEM", "Currency_ConfigField_DecimalPlaces"));
				int _decimals = PredefinedFunctions.str2int(_decimalsStr);

				int _httpTimeout = PredefinedFunctions.str2int(_config.GetPropertyValue(get_Id(), LabelHelper.GetLabel("CurrencyExchange", "Currency_ConfigField_ServiceTimeout")));

				string _centralBank = _config.GetPropertyValue(get_Id(), LabelHelper.GetLabel("MEM", "CentralBanks"));
				bool _isGlobalProvider = false;


				if (!EqualHelper.Equal(_centralBank, ""))
				{
					GER_GlobalExchangeRatesCentralBanks _selectedProvider = (GER_GlobalExchangeRatesCentralBanks)PredefinedFunctions.str2int(_centralBank);
					string _selectedProviderStr = Global.enum2Symbol(Global.enumName2Id("GER_GlobalExchangeRatesCentralBanks"), (int)_selectedProvider);
					_isGlobalProvider = EqualHelper.Equal(_selectedProviderStr, "GLOBAL");

					Global.info(PredefinedFunctions.strfmt("Provider: %1, isGlobalProvider: %2", _selectedProviderStr, _isGlobalProvider));
				}

				IExchangeRateResponse _response = factory.CreateExchangeRateResponse();

				// Create list of base currencies to query (for GLOBAL provider)
				Set _basesToQuery = new Set(Types.String);
				if (_isGlobalProvider)
				{
					Global.info("Processing GLOBAL provider with multiple base currencies");

					// For GLOBAL provider, get unique base currencies from the request
					IEnumerator _curConvertFromEnumerator = _request.GetEnumerator();
					while (_curConvertFromEnumerator.MoveNext())
					{
						IExchangeRateRequestCurrencyPair _curPair = (IExchangeRateRequestCurrencyPair)_curConvertFromEnumerator.Current;
						string _baseCurrency = _curPair.FromCurrency;

						if (!_basesToQuery.In(_baseCurrency))
						{
							_basesToQuery.add(_baseCurrency);
							Global.info(PredefinedFunctions.strfmt("Added base currency for GLOBAL provider: %1", _baseCurrency));
						}
					}

					// If there were no currency pairs in the request, use a fallback base currency
					// typically the standard currency of the legal entity
					if (_basesToQuery.elements() == 0)
					{
						string _fallbackCurrency = CompanyInfoHelper.standardCurrency();
						_basesToQuery.add(_fallbackCurrency);
						Global.info(PredefinedFunctions.strfmt("No specific currency pairs found in request, using legal entity default currency: %1", _fallbackCurrency));
					}
				}

				// Loop through each day in the request period
				DateTime _fromDate = _request.FromDate;
				while (_fromDate <= _request.ToDate)
				{
					// Format the date for API request
					string _dateStr;
					DateTime _tempDate = _fromDate;
					_dateStr = _tempDate.ToString("yyyy-MM-dd");

					// For GLOBAL provider, we need to make one API call per base currency
					if (_isGlobalProvider)
					{
						// Loop through each base currency
						SetEnumerator _baseEnumerator = _basesToQuery.getEnumerator();
						while (_baseEnumerator.Movenext())
						{
							string _currentBase = CastHelper.ObjectToString(_baseEnumerator.Current());

							// Build URL for this base currency and this date
							string _url = PredefinedFunctions.strfmt("https://api.globalexchangerates.org/v1/historical?decimals=%1&date=%2&base=%3", _decimals, _dateStr, _currentBase);
							GER_GlobalExchangeRatesCentralBanks _selectedProvider = (GER_GlobalExchangeRatesCentralBanks)PredefinedFunctions.str2int(_centralBank);
							string _selectedProviderStr = Global.enum2Symbol(Global.enumName2Id("GER_GlobalExchangeRatesCentralBanks"), (int)_selectedProvider);
							_url = PlusHelper.Plus(_url, PredefinedFunctions.strfmt("&provider=%1", _selectedProviderStr));

							Global.info(PredefinedFunctions.strfmt("GLOBAL provider API URL with base %1: %2", _currentBase, _url));

							IntPtr tryHandle = IntPtr.Zero;
							int tryLevel = 0;
							int savedRetryCount = PredefinedFunctions.SwapOutRetryCount();
							int tryState = PredefinedFunctions.TryStart(ref tryHandle);
							try
							{
								tryLevel = PredefinedFunctions.TryBlockLevelCount();
								try
								{
									PredefinedFunctions.EnterTryBlock();

									HttpWebRequest _webRequest = WebRequest.CreateHttp(_url);
									_webRequest.Method = HttpWebRequestMethod;
									_webRequest.ContentType = HttpWebRequestContentType;
									_webRequest.Timeout = _httpTimeout;

									WebHeaderCollection _headers = _webRequest.Headers;
									_headers.Add(HttpHeaderApiKey, _key);

									string _jsonResponse = PredefinedFunctions.GetNullString();

									using (var response = _webRequest.GetResponse())
									{
										using (var responseStream = response.GetResponseStream())
										{
											using (var reader = new StreamReader(responseStream))
											{
												_jsonResponse = reader.ReadToEnd();
											}
										}
									}

									// Log the JSON response for debugging
									Global.info(PredefinedFunctions.strfmt("API Response for base %1 (length %2): %3", _currentBase, PredefinedFunctions.Strlen(_jsonResponse), PredefinedFunctions.Substr(_jsonResponse, 1, 500)));

									// Parse the entire response which contains multiple currencies
									parseAllExchangeRates(_jsonResponse, _fromDate, _response, factory);
								}
								catch (System.Exception exception)
								{
									_ex = exception;
									PredefinedFunctions.SetTryBlockLevelCount(tryLevel);
									CLRInterop.setCLRException(_ex);
									PredefinedFunctions.ttsabort();
									if (tryState != 0)
									{
										throw;
									}
									string _message = _ex.Message;

									// Try to get more details from the exception
									WebException webException = _ex as WebException;
									if (webException != null && webException.Response != null)
									{
										IntPtr errorTryHandle = IntPtr.Zero;
										int errorTryLevel = 0;
										int errorRetryCount = PredefinedFunctions.SwapOutRetryCount();
										int errorTryState = PredefinedFunctions.TryStart(ref errorTryHandle);
										try
										{
											errorTryLevel = PredefinedFunctions.TryBlockLevelCount();
											try
											{
												PredefinedFunctions.EnterTryBlock();
												using (var errorResponse = webException.Response)
												{
													using (var errorStream = errorResponse.GetResponseStream())
													{
														using (var errorReader = new StreamReader(errorStream))
														{
															string _errorBody = errorReader.ReadToEnd();
															_message = PredefinedFunctions.strfmt("%1 | Response Body: %2", _ex.Message, _errorBody);
														}
													}
												}
											}
											catch (System.Exception errorException)
											{
												PredefinedFunctions.SetTryBlockLevelCount(errorTryLevel);
												CLRInterop.setCLRException(errorException);
												PredefinedFunctions.ttsabort();
												if (errorTryState != 0)
												{
													throw;
												}
											}
										}
										finally
										{
											PredefinedFunctions.delprefix(errorTryHandle);
											PredefinedFunctions.SetTryBlockLevelCount(errorTryLevel);
											PredefinedFunctions.ReplaceRetryCount(errorRetryCount);
										}
									}

									Global.error(PredefinedFunctions.strfmt("API Error for base %1: %2", _currentBase, _message));
									CurrencyEventSource.Log.ImportRatesException(PredefinedFunctions.strfmt("API Error for base %1: %2", _currentBase, _message), _ex.StackTrace);
								}
							}
							finally
							{
								PredefinedFunctions.delprefix(tryHandle);
								PredefinedFunctions.SetTryBlockLevelCount(tryLevel);
								PredefinedFunctions.ReplaceRetryCount(savedRetryCount);
							}
						}
					}
					else
					{
						// Standard provider - one API call for all currencies
						string _url = PredefinedFunctions.strfmt("https://api.globalexchangerates.org/v1/historical?decimals=%1&date=%2", _decimals, _dateStr);

						// Add provider parameter if specified
						if (!EqualHelper.Equal(_centralBank, ""))
						{
							GER_GlobalExchangeRatesCentralBanks _selectedProvider = (GER_GlobalExchangeRatesCentralBanks)PredefinedFunctions.str2int(_centralBank);
							string _selectedProviderStr = Global.enum2Symbol(Global.enumName2Id("GER_GlobalExchangeRatesCentralBanks"), (int)_selectedProvider);
							_url = PlusHelper.Plus(_url, PredefinedFunctions.strfmt("&provider=%1", _selectedProviderStr));
						}

						Global.info(PredefinedFunctions.strfmt("Standard provider API URL: %1", _url));

						IntPtr tryHandle = IntPtr.Zero;
						int tryLevel = 0;
						int savedRetryCount = PredefinedFunctions.SwapOutRetryCount();
						int tryState = PredefinedFunctions.TryStart(ref tryHandle);
						try
						{
							tryLevel = PredefinedFunctions.TryBlockLevelCount();
							try
							{
								PredefinedFunctions.EnterTryBlock();

								HttpWebRequest _webRequest = WebRequest.CreateHttp(_url);
								_webRequest.Method = HttpWebRequestMethod;
								_webRequest.ContentType = HttpWebRequestContentType;
								_webRequest.Timeout = _httpTimeout;

								WebHeaderCollection _headers = _webRequest.Headers;
								_headers.Add(HttpHeaderApiKey, _key);

								string _jsonResponse = PredefinedFunctions.GetNullString();

								using (var response = _webRequest.GetResponse())
								{
									using (var responseStream = response.GetResponseStream())
									{
										using (var reader = new StreamReader(responseStream))
										{
											_jsonResponse = reader.ReadToEnd();
										}
									}
								}

								// Log the JSON response for debugging
								Global.info(PredefinedFunctions.strfmt("API Response (length %1): %2", PredefinedFunctions.Strlen(_jsonResponse), PredefinedFunctions.Substr(_jsonResponse, 1, 500)));

								// Parse the entire response (which contains multiple currencies with a single base)
								parseAllExchangeRates(_jsonResponse, _fromDate, _response, factory);
							}
							catch (System.Exception exception)
							{
								_ex = exception;
								PredefinedFunctions.SetTryBlockLevelCount(tryLevel);
								CLRInterop.setCLRException(_ex);
								PredefinedFunctions.ttsabort();
								if (tryState != 0)
								{
									throw;
								}
								string _message = _ex.Message;

								// Try to get more details from the exception
								WebException webException = _ex as WebException;
								if (webException != null && webException.Response != null)
								{
									IntPtr errorTryHandle = IntPtr.Zero;
									int errorTryLevel = 0;
									int errorRetryCount = PredefinedFunctions.SwapOutRetryCount();
									int errorTryState = PredefinedFunctions.TryStart(ref errorTryHandle);
									try
									{
										errorTryLevel = PredefinedFunctions.TryBlockLevelCount();
										try
										{
											PredefinedFunctions.EnterTryBlock();
											using (var errorResponse = webException.Response)
											{
												using (var errorStream = errorResponse.GetResponseStream())
												{
													using (var errorReader = new StreamReader(errorStream))
													{
														string _errorBody = errorReader.ReadToEnd();
														_message = PredefinedFunctions.strfmt("%1 | Response Body: %2", _ex.Message, _errorBody);
													}
												}
											}
										}
										catch (System.Exception errorException)
										{
											PredefinedFunctions.SetTryBlockLevelCount(errorTryLevel);
											CLRInterop.setCLRException(errorException);
											PredefinedFunctions.ttsabort();
											if (errorTryState != 0)
											{
												throw;
											}
										}
									}
									finally
									{
										PredefinedFunctions.delprefix(errorTryHandle);
										PredefinedFunctions.SetTryBlockLevelCount(errorTryLevel);
										PredefinedFunctions.ReplaceRetryCount(errorRetryCount);
									}
								}

								Global.error(PredefinedFunctions.strfmt("API Error: %1", _message));
								CurrencyEventSource.Log.ImportRatesException(_message, _ex.StackTrace);
							}
						}
						finally
						{
							PredefinedFunctions.delprefix(tryHandle);
							PredefinedFunctions.SetTryBlockLevelCount(tryLevel);
							PredefinedFunctions.ReplaceRetryCount(savedRetryCount);
						}
					}

					// Increment date by one day
					DateTime _tempDatePlusOne = _fromDate;
					_fromDate = _tempDatePlusOne.AddDays(1);
				}

				IExchangeRateResponse result = _response;

				if (handler_GetExchangeRates_Post != null)
				{
					eventArgs.setArg("_request", _request);
					eventArgs.setArg("_config", _config);
					eventArgs.setCalledWhen(XppEventHandlerCalledWhen.Post);
					eventArgs.setReturnValue(result);
					handler_GetExchangeRates_Post(eventArgs);
					result = (IExchangeRateResponse)eventArgs.getReturnValue();
				}
				return result;
			}
			finally
			{
				Microsoft_Dynamics_AX_XppExecutionTraces.WriteEventXppMethodExit("xppSource://Source/GlobalExchangeRates\\AxClass_GER_Provider.xpp", "Dynamics.AX.Application.GER_Provider::GetExchangeRates", 377);
				if (runPostEvent)
				{
					ManagedSessionState.LeavePublisherScope("class:GER_Provider.GetExchangeRates", 91, "Northwind Systems");
				}
			}


            #pragma warning restore 162, 219
        }

        /// <summary>
        /// Helper method to parse the JSON response and create exchange rate responses
        /// </summary>
        /// <param name="_jsonResponse">JSON response string from API</param>
        /// <param name="_exchangeDate">Exchange rate date</param>
        /// <param name="_response">Response object to add rates to</param>
        /// <param name="_factory">Factory to create response objects</param>
        private void parseAllExchangeRates([In] string _jsonResponse, [In] DateTime _exchangeDate, [In] IExchangeRateResponse _response, [In] IExchangeRateProviderFrameworkFactory _factory)
        {
			#pragma warning disable 162, 219
			System.Exception _ex;
			IntPtr tryHandle = IntPtr.Zero;
			int tryLevel = 0;

			try
			{
				Microsoft_Dynamics_AX_XppExecutionTraces.WriteEventXppMethodEnter("xppSource://Source/GlobalExchangeRates\\AxClass_GER_Provider.xpp", "Dynamics.AX.Application.GER_Provider::parseAllExchangeRates", 470);

				_ex = null;
				int savedRetryCount = PredefinedFunctions.SwapOutRetryCount();
				int tryState = PredefinedFunctions.TryStart(ref tryHandle);
				try
				{
					tryLevel = PredefinedFunctions.TryBlockLevelCount();
					try
					{
						PredefinedFunctions.EnterTryBlock();

						Global.info("Starting JSON.NET parsing...");

						// Initialize the JsonReader
						System.IO.StringReader stringReader = new System.IO.StringReader(_jsonResponse);
						JsonReader jsonReader = new JsonTextReader(stringReader);

						// Variables to store data as we parse
						string baseCurrency = "";
						string responseDate = "";
						DateTime exchangeDate = _exchangeDate;
						bool insideExchangeRates = false;
						string currencyCode = "";

						// Iterate through the JSON tokens
						while (jsonReader.Read())
						{
							// Get base currency
							if (jsonReader.TokenType == JsonToken.PropertyName && EqualHelper.Equal(jsonReader.Value, "base"))
							{
								jsonReader.Read();
								baseCurrency = CastHelper.ObjectToString(jsonReader.Value);

								Global.info(PredefinedFunctions.strfmt("Base currency: %1", baseCurrency));
							}

							// Get response date
							if (jsonReader.TokenType == JsonToken.PropertyName && EqualHelper.Equal(jsonReader.Value, "date"))
							{
								jsonReader.Read();
								responseDate = CastHelper.ObjectToString(jsonReader.Value);

								Global.info(PredefinedFunctions.strfmt("Response date: %1", responseDate));

								// Optionally update exchange date if needed
								IntPtr dateTryHandle = IntPtr.Zero;
								int dateTryLevel = 0;
								int dateRetryCount = PredefinedFunctions.SwapOutRetryCount();
								int dateTryState = PredefinedFunctions.TryStart(ref dateTryHandle);
								try
								{
									dateTryLevel = PredefinedFunctions.TryBlockLevelCount();
									try
									{
										PredefinedFunctions.EnterTryBlock();
										exchangeDate = DateTime.Parse(responseDate);
										Global.info(PredefinedFunctions.strfmt("Using exchange date from API response: %1", exchangeDate.ToString()));
									}
									catch (System.Exception dateException)
									{
										PredefinedFunctions.SetTryBlockLevelCount(dateTryLevel);
										CLRInterop.setCLRException(dateException);
										PredefinedFunctions.ttsabort();
										if (dateTryState != 0)
										{
											throw;
										}
										Global.warning("Could not parse date from API response, using request date");
									}
								}
								finally
								{
									PredefinedFunctions.delprefix(dateTryHandle);
									PredefinedFunctions.SetTryBlockLevelCount(dateTryLevel);
									PredefinedFunctions.ReplaceRetryCount(dateRetryCount);
								}
							}

							// Check if we're inside the exchangeRates object
							if (jsonReader.TokenType == JsonToken.PropertyName && EqualHelper.Equal(jsonReader.Value, "exchangeRates"))
							{
								jsonReader.Read();
								insideExchangeRates = true;
								continue;
							}

							// Process currency codes and rates within exchangeRates
							if (insideExchangeRates)
							{
								if (jsonReader.TokenType == JsonToken.PropertyName)
								{
									currencyCode = CastHelper.ObjectToString(jsonReader.Value);
									jsonReader.Read(); // Move to the value

									// Get the rate value
									string rateStr = CastHelper.ObjectToString(jsonReader.Value);

									// Create a response for this currency
									createExchangeRateResponse(currencyCode, rateStr, baseCurrency, exchangeDate, _response, _factory);
								}

								// End of exchangeRates object
								if (jsonReader.TokenType == JsonToken.EndObject && insideExchangeRates)
								{
									insideExchangeRates = false;
									break;
								}
							}
						}
					}
					catch (System.Exception exception)
					{
						_ex = exception;
						PredefinedFunctions.SetTryBlockLevelCount(tryLevel);
						CLRInterop.setCLRException(_ex);
						PredefinedFunctions.ttsabort();
						if (tryState != 0)
						{
							throw;
						}
						Global.error(PredefinedFunctions.strfmt("JSON parsing error: %1", _ex.Message));
						CurrencyEventSource.Log.ImportRatesException(PredefinedFunctions.strfmt("JSON parsing error: %1", _ex.Message), _ex.StackTrace);
					}
				}
				finally
				{
					PredefinedFunctions.delprefix(tryHandle);
					PredefinedFunctions.SetTryBlockLevelCount(tryLevel);
					PredefinedFunctions.ReplaceRetryCount(savedRetryCount);
				}
			}
			finally
			{
				Microsoft_Dynamics_AX_XppExecutionTraces.WriteEventXppMethodExit("xppSource://Source/GlobalExchangeRates\\AxClass_GER_Provider.xpp", "Dynamics.AX.Application.GER_Provider::parseAllExchangeRates", 470);
			}


			#pragma warning restore 162, 219
		}

        /// <summary>
        /// Helper method to create an exchange rate response
        /// </summary>
        /// <param name="_currencyCode">The currency code</param>
        /// <param name="_rateStr">Exchange rate as string</param>
        /// <param name="_baseCurrency">Base currency code</param>
        /// <param name="_exchangeDate">Exchange rate date</param>
        /// <param name="_response">Response object to add to</param>
        /// <param name="_factory">Factory to create response objects</param>
        private void createExchangeRateResponse([In] string _currencyCode, [In] string _rateStr, [In] string _baseCurrency, [In] DateTime _exchangeDate, [In] IExchangeRateResponse _response, [In] IExchangeRateProviderFrameworkFactory _factory)
        {
			#pragma warning disable 162, 219
			IntPtr tryHandle = IntPtr.Zero;
			int tryLevel = 0;

			try
			{
				Microsoft_Dynamics_AX_XppExecutionTraces.WriteEventXppMethodEnter("xppSource://Source/GlobalExchangeRates\\AxClass_GER_Provider.xpp", "Dynamics.AX.Application.GER_Provider::createExchangeRateResponse", 514);

				decimal _rate = new decimal(0);

				// Convert rate to decimal
				int savedRetryCount = PredefinedFunctions.SwapOutRetryCount();
				int tryState = PredefinedFunctions.TryStart(ref tryHandle);
				try
				{
					tryLevel = PredefinedFunctions.TryBlockLevelCount();
					try
					{
						PredefinedFunctions.EnterTryBlock();
						_rate = PredefinedFunctions.Str2Num(_rateStr);
					}
					catch (ErrorException)
					{
						PredefinedFunctions.SetTryBlockLevelCount(tryLevel);
						PredefinedFunctions.ttsabort();
						if (tryState != 0)
						{
							throw;
						}
						Global.error(PredefinedFunctions.strfmt("Failed to convert rate value for %1: %2", _currencyCode, _rateStr));
						return;
					}
				}
				finally
				{
					PredefinedFunctions.delprefix(tryHandle);
					PredefinedFunctions.SetTryBlockLevelCount(tryLevel);
					PredefinedFunctions.ReplaceRetryCount(savedRetryCount);
				}

				if (!GreaterThanHelper.GreaterThan(_rate, 0))
				{
					Global.info(PredefinedFunctions.strfmt("Skipping invalid rate value for %1: %2", _currencyCode, _rate));
					return;
				}

				// Create exchange rate response
				IExchangeRateResponseCurrencyPair _responseCurrencyPair = _factory.CreateExchangeRateResponseCurrencyPair();
				_responseCurrencyPair.FromCurrency = _baseCurrency;
				_responseCurrencyPair.ToCurrency = _currencyCode;
				_responseCurrencyPair.ExchangeRateDisplayFactor = ExchangeRateDisplayFactor.One;

				IExchangeRateResponseExchangeRate _responseExchangeRate = _factory.CreateExchangeRateResponseExchangeRate();
				_responseExchangeRate.ValidFrom = _exchangeDate;
				_responseExchangeRate.ExchangeRate = _rate;

				_responseCurrencyPair.AddExchangeRate(_responseExchangeRate);
				_response.AddOrUpdateCurrencyPair(_responseCurrencyPair);

				Global.info(PredefinedFunctions.strfmt("Added exchange rate: %1 -> %2 = %3 for %4", _baseCurrency, _currencyCode, _rate, _exchangeDate.ToString()));
			}
			finally
			{
				Microsoft_Dynamics_AX_XppExecutionTraces.WriteEventXppMethodExit("xppSource://Source/GlobalExchangeRates\\AxClass_GER_Provider.xpp", "Dynamics.AX.Application.GER_Provider::createExchangeRateResponse", 514);
			}


			#pragma warning restore 162, 219
		}

		private Stack<int> getCallCounter(string methodName)
		{
			if (callCounterDictionary == null)
			{
				callCounterDictionary = new Dictionary<string, Stack<int>>();
			}
			Stack<int> callCounter;
			if (callCounterDictionary.TryGetValue(methodName, out callCounter))
			{
				return callCounter;
			}
			callCounter = new Stack<int>();
			callCounterDictionary.Add(methodName, callCounter);
			return callCounter;
		}

		private void removeCallCounter(string methodName)
		{
			callCounterDictionary.Remove(methodName);
		}


		[DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
		internal object __Extensions
		{
			get
			{
				return ExtensionClassDebugSupport.GetExtensionsOnObject(typeof(GER_Provider), this);
			}
		}

	public class GER_ProviderCoCHelper
	{
        public static List<get_NameDelegate> get_NameList = new List<get_NameDelegate>(4);
        public static List<Type> get_NameTypeList = new List<Type>(4);

        public static List<get_IdDelegate> get_IdList = new List<get_IdDelegate>(4);
        public static List<Type> get_IdTypeList = new List<Type>(4);

        public static List<set_FactoryDelegate> set_FactoryList = new List<set_FactoryDelegate>(4);
        public static List<Type> set_FactoryTypeList = new List<Type>(4);

        public static List<GetSupportedOptionsDelegate> GetSupportedOptionsList = new List<GetSupportedOptionsDelegate>(4);
        public static List<Type> GetSupportedOptionsTypeList = new List<Type>(4);

        public static List<GetConfigurationDefaultsDelegate> GetConfigurationDefaultsList = new List<GetConfigurationDefaultsDelegate>(4);
        public static List<Type> GetConfigurationDefaultsTypeList = new List<Type>(4);

        public static List<EnumNameForLookupDelegate> EnumNameForLookupList = new List<EnumNameForLookupDelegate>(4);
        public static List<Type> EnumNameForLookupTypeList = new List<Type>(4);

        public static List<ValidateConfigurationDetailDelegate> ValidateConfigurationDetailList = new List<ValidateConfigurationDetailDelegate>(4);
        public static List<Type> ValidateConfigurationDetailTypeList = new List<Type>(4);

        public static List<GetExchangeRatesDelegate> GetExchangeRatesList = new List<GetExchangeRatesDelegate>(4);
        public static List<Type> GetExchangeRatesTypeList = new List<Type>(4);

		[DebuggerHidden()]
		public static string get_Name(GER_Provider instance)
		{
			Stack<int> thisCallCounter = instance.getCallCounter("get_Name");

			if (thisCallCounter != null && get_NameList != null && thisCallCounter.Count != 0)
			{
				int index;
				if ((index = thisCallCounter.Peek()) < get_NameList.Count)
				{
					while (index < get_NameTypeList.Count && !instance.GetType().Equals(get_NameTypeList[index]) && !instance.GetType().IsSubclassOf(get_NameTypeList[index]))
					{
						index++;
					}

					if (index < get_NameList.Count)
					{
						get_NameDelegate nextDelegate = get_NameList[index];
						thisCallCounter.Pop();
						thisCallCounter.Push(index + 1);
						return nextDelegate(instance);
					}
					thisCallCounter.Pop();
					thisCallCounter.Push(index);
				}
			}

			return instance.get_NameOriginal();
		}

		[DebuggerHidden()]
		public static string get_Id(GER_Provider instance)
		{
			Stack<int> thisCallCounter = instance.getCallCounter("get_Id");

			if (thisCallCounter != null && get_IdList != null && thisCallCounter.Count != 0)
			{
				int index;
				if ((index = thisCallCounter.Peek()) < get_IdList.Count)
				{
					while (index < get_IdTypeList.Count && !instance.GetType().Equals(get_IdTypeList[index]) && !instance.GetType().IsSubclassOf(get_IdTypeList[index]))
					{
						index++;
					}

					if (index < get_IdList.Count)
					{
						get_IdDelegate nextDelegate = get_IdList[index];
						thisCallCounter.Pop();
						thisCallCounter.Push(index + 1);
						return nextDelegate(instance);
					}
					thisCallCounter.Pop();
					thisCallCounter.Push(index);
				}
			}

			return instance.get_IdOriginal();
		}

		[DebuggerHidden()]
		public static void set_Factory(GER_Provider instance, IExchangeRateProviderFrameworkFactory arg0)
		{
			Stack<int> thisCallCounter = instance.getCallCounter("set_Factory");

			if (thisCallCounter != null && set_FactoryList != null && thisCallCounter.Count != 0)
			{
				int index;
				if ((index = thisCallCounter.Peek()) < set_FactoryList.Count)
				{
					while (index < set_FactoryTypeList.Count && !instance.GetType().Equals(set_FactoryTypeList[index]) && !instance.GetType().IsSubclassOf(set_FactoryTypeList[index]))
					{
						index++;
					}

					if (index < set_FactoryList.Count)
					{
						set_FactoryDelegate nextDelegate = set_FactoryList[index];
						thisCallCounter.Pop();
						thisCallCounter.Push(index + 1);
						nextDelegate(instance, arg0);
						return;
					}
					thisCallCounter.Pop();
					thisCallCounter.Push(index);
				}
			}

			instance.set_FactoryOriginal(arg0);
		}

		[DebuggerHidden()]
		public static IExchangeRateProviderSupportedOptions GetSupportedOptions(GER_Provider instance)
		{
			Stack<int> thisCallCounter = instance.getCallCounter("GetSupportedOptions");

			if (thisCallCounter != null && GetSupportedOptionsList != null && thisCallCounter.Count != 0)
			{
				int index;
				if ((index = thisCallCounter.Peek()) < GetSupportedOptionsList.Count)
				{
					while (index < GetSupportedOptionsTypeList.Count && !instance.GetType().Equals(GetSupportedOptionsTypeList[index]) && !instance.GetType().IsSubclassOf(GetSupportedOptionsTypeList[index]))
					{
						index++;
					}

					if (index < GetSupportedOptionsList.Count)
					{
						GetSupportedOptionsDelegate nextDelegate = GetSupportedOptionsList[index];
						thisCallCounter.Pop();
						thisCallCounter.Push(index + 1);
						return nextDelegate(instance);
					}
					thisCallCounter.Pop();
					thisCallCounter.Push(index);
				}
			}

			return instance.GetSupportedOptionsOriginal();
		}

		[DebuggerHidden()]
		public static IExchangeRateProviderConfigDefaults GetConfigurationDefaults(GER_Provider instance)
		{
			Stack<int> thisCallCounter = instance.getCallCounter("GetConfigurationDefaults");

			if (thisCallCounter != null && GetConfigurationDefaultsList != null && thisCallCounter.Count != 0)
			{
				int index;
				if ((index = thisCallCounter.Peek()) < GetConfigurationDefaultsList.Count)
				{
					while (index < GetConfigurationDefaultsTypeList.Count && !instance.GetType().Equals(GetConfigurationDefaultsTypeList[index]) && !instance.GetType().IsSubclassOf(GetConfigurationDefaultsTypeList[index]))
					{
						index++;
					}

					if (index < GetConfigurationDefaultsList.Count)
					{
						GetConfigurationDefaultsDelegate nextDelegate = GetConfigurationDefaultsList[index];
						thisCallCounter.Pop();
						thisCallCounter.Push(index + 1);
						return nextDelegate(instance);
					}
					thisCallCounter.Pop();
					thisCallCounter.Push(index);
				}
			}

			return instance.GetConfigurationDefaultsOriginal();
		}

		[DebuggerHidden()]
		public static string EnumNameForLookup(GER_Provider instance, string arg0)
		{
			Stack<int> thisCallCounter = instance.getCallCounter("EnumNameForLookup");

			if (thisCallCounter != null && EnumNameForLookupList != null && thisCallCounter.Count != 0)
			{
				int index;
				if ((index = thisCallCounter.Peek()) < EnumNameForLookupList.Count)
				{
					while (index < EnumNameForLookupTypeList.Count && !instance.GetType().Equals(EnumNameForLookupTypeList[index]) && !instance.GetType().IsSubclassOf(EnumNameForLookupTypeList[index]))
					{
						index++;
					}

					if (index < EnumNameForLookupList.Count)
					{
						EnumNameForLookupDelegate nextDelegate = EnumNameForLookupList[index];
						thisCallCounter.Pop();
						thisCallCounter.Push(index + 1);
						return nextDelegate(instance, arg0);
					}
					thisCallCounter.Pop();
					thisCallCounter.Push(index);
				}
			}

			return instance.EnumNameForLookupOriginal(arg0);
		}

		[DebuggerHidden()]
		public static bool ValidateConfigurationDetail(GER_Provider instance, string arg0, string arg1)
		{
			Stack<int> thisCallCounter = instance.getCallCounter("ValidateConfigurationDetail");

			if (thisCallCounter != null && ValidateConfigurationDetailList != null && thisCallCounter.Count != 0)
			{
				int index;
				if ((index = thisCallCounter.Peek()) < ValidateConfigurationDetailList.Count)
				{
					while (index < ValidateConfigurationDetailTypeList.Count && !instance.GetType().Equals(ValidateConfigurationDetailTypeList[index]) && !instance.GetType().IsSubclassOf(ValidateConfigurationDetailTypeList[index]))
					{
						index++;
					}

					if (index < ValidateConfigurationDetailList.Count)
					{
						ValidateConfigurationDetailDelegate nextDelegate = ValidateConfigurationDetailList[index];
						thisCallCounter.Pop();
						thisCallCounter.Push(index + 1);
						return nextDelegate(instance, arg0, arg1);
					}
					thisCallCounter.Pop();
					thisCallCounter.Push(index);
				}
			}

			return instance.ValidateConfigurationDetailOriginal(arg0, arg1);
		}

		[DebuggerHidden()]
		public static IExchangeRateResponse GetExchangeRates(GER_Provider instance, IExchangeRateRequest arg0, IExchangeRateProviderConfig arg1)
		{
			Stack<int> thisCallCounter = instance.getCallCounter("GetExchangeRates");

			if (thisCallCounter != null && GetExchangeRatesList != null && thisCallCounter.Count != 0)
			{
				int index;
				if ((index = thisCallCounter.Peek()) < GetExchangeRatesList.Count)
				{
					while (index < GetExchangeRatesTypeList.Count && !instance.GetType().Equals(GetExchangeRatesTypeList[index]) && !instance.GetType().IsSubclassOf(GetExchangeRatesTypeList[index]))
					{
						index++;
					}

					if (index < GetExchangeRatesList.Count)
					{
						GetExchangeRatesDelegate nextDelegate = GetExchangeRatesList[index];
						thisCallCounter.Pop();
						thisCallCounter.Push(index + 1);
						return nextDelegate(instance, arg0, arg1);
					}
					thisCallCounter.Pop();
					thisCallCounter.Push(index);
				}
			}

			return instance.GetExchangeRatesOriginal(arg0, arg1);
		}
	}

		public delegate string EnumNameForLookupDelegate(GER_Provider instance, string key);

		public delegate IExchangeRateProviderConfigDefaults GetConfigurationDefaultsDelegate(GER_Provider instance);

		public delegate IExchangeRateResponse GetExchangeRatesDelegate(GER_Provider instance, IExchangeRateRequest request, IExchangeRateProviderConfig config);

		public delegate IExchangeRateProviderSupportedOptions GetSupportedOptionsDelegate(GER_Provider instance);

		public delegate bool ValidateConfigurationDetailDelegate(GER_Provider instance, string key, string value);

		public delegate string get_IdDelegate(GER_Provider instance);

		public delegate string get_NameDelegate(GER_Provider instance);

		public delegate void set_FactoryDelegate(GER_Provider instance, IExchangeRateProviderFrameworkFactory factory);
	}
}
