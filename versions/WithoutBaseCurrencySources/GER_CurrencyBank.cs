using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Microsoft.Dynamics.AX.DataAccess.Kernel;
using Microsoft.Dynamics.AX.XppExecutionTraces;
using Microsoft.Dynamics.Ax.Xpp;

namespace Dynamics.AX.Application
{
    [Serializable]
    [CompilerTypeAttribute(CompilerElementType.Table)]
    [System.Diagnostics.DebuggerTypeProxy(typeof(GER_CurrencyBank.GER_CurrencyBankDebuggerProxy))]
    public class GER_CurrencyBank : Common
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static readonly int __k_GER_CurrencyBankId;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static readonly int __k_CurrencyCode_ID;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static readonly int __k_CentralBank_ID;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static readonly int __k_CurrencyIdx_Idx_ID;

        public static XppPrePostDelegate findPreEventHandler;
        public static XppPrePostDelegate findPostEventHandler;
        public static XppPrePostDelegate checkBankSupportPreEventHandler;
        public static XppPrePostDelegate checkBankSupportPostEventHandler;
        public static XppPrePostDelegate validateWritePreEventHandler;
        public static XppPrePostDelegate validateWritePostEventHandler;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<string, Stack<int>> callDepthManagers;

        public string CurrencyCode
        {
            get
            {
                return (string)this.Field(GER_CurrencyBank.__k_CurrencyCode_ID);
            }
            set
            {
                this.FieldSet(value, GER_CurrencyBank.__k_CurrencyCode_ID);
            }
        }
        public GER_GlobalExchangeRatesCentralBanks CentralBank
        {
            get
            {
                return (GER_GlobalExchangeRatesCentralBanks)this.Field(GER_CurrencyBank.__k_CentralBank_ID);
            }
            set
            {
                this.FieldSet(value, GER_CurrencyBank.__k_CentralBank_ID);
            }
        }
        public GER_CurrencyBank()
            : base(GER_CurrencyBank.__k_GER_CurrencyBankId)
        {
        }
        [System.CodeDom.Compiler.GeneratedCodeAttribute("xppc", "7.0.0.0")]
        static GER_CurrencyBank()
        {
            try
            {
                __k_GER_CurrencyBankId = PredefinedFunctions.Tablename2id("GER_CurrencyBank");
                ReflectionCallHelper.InitializeXppType("GER_CurrencyBank");
                __k_CurrencyCode_ID = PredefinedFunctions.Fieldname2id(__k_GER_CurrencyBankId, "CurrencyCode");
                __k_CentralBank_ID = PredefinedFunctions.Fieldname2id(__k_GER_CurrencyBankId, "CentralBank");
                __k_CurrencyIdx_Idx_ID = PredefinedFunctions.Indexname2id(__k_GER_CurrencyBankId, "CurrencyIdx");
            }
            catch (Exception ex)
            {
                throw new System.ApplicationException("InvalidObjectIDAssignment: No ID could be assigned by runtime", ex);
            }
        }
        public GER_CurrencyBank(int _recId)
            : base(_recId)
        {
        }
        public GER_CurrencyBank(ICursor _cursor)
            : base(_cursor)
        {
        }
        public override Common makeRecord()
        {
            return new GER_CurrencyBank();
        }
        public override int __tablehandle() => GER_CurrencyBank.__k_GER_CurrencyBankId;
        public GER_CurrencyBank orig()
        {
            Common __tmpCom3 = base.orig();
            GER_CurrencyBank __tmpMap4;
            if (__tmpCom3.GetType() != typeof(Common)) __tmpMap4 = (GER_CurrencyBank)__tmpCom3.GetMapTable();
            else
            {
                __tmpMap4 = new GER_CurrencyBank();
                __tmpMap4.SetNullCursor();
            }
            return __tmpMap4;
        }
        public GER_CurrencyBank data()
        {
            Common __tmpCom5 = base.data();
            GER_CurrencyBank __tmpMap6;
            if (__tmpCom5.GetType() != typeof(Common)) __tmpMap6 = (GER_CurrencyBank)__tmpCom5.GetMapTable();
            else
            {
                __tmpMap6 = new GER_CurrencyBank();
                __tmpMap6.SetNullCursor();
            }
            return __tmpMap6;
        }
        public GER_CurrencyBank data(Common _tableBuffer)
        {
            Common __tmpCom7 = base.data(_tableBuffer);
            GER_CurrencyBank __tmpMap8;
            if (__tmpCom7.GetType() != typeof(Common)) __tmpMap8 = (GER_CurrencyBank)__tmpCom7.GetMapTable();
            else
            {
                __tmpMap8 = new GER_CurrencyBank();
                __tmpMap8.SetNullCursor();
            }
            return __tmpMap8;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        [OptionalParameterGeneratedMethodAttribute]
        [DebuggerHidden]
        public static GER_CurrencyBank find([In] string _currencyCode, [In] bool _forUpdate, [In, DefaultParameterValue(true)] bool _useDefaultForUpdate)
        {
            if (_useDefaultForUpdate)
            {
                _forUpdate = false;
            }
            if (GER_CurrencyBank.GER_CurrencyBankCoCHelper.findList.Count > 0)
            {
                try
                {
                    if (__callDepthManager__ == null)
                    {
                        __callDepthManager__ = new Stack<int>();
                    }
                    __callDepthManager__.Push(0);
                    return GER_CurrencyBankCoCHelper.__extension_find(null, _currencyCode, _forUpdate, _useDefaultForUpdate);
                }
                finally
                {
                    __callDepthManager__.Pop();
                    if (__callDepthManager__.Count <= 0)
                    {
                        __callDepthManager__ = null;
                    }
                }
            }
            else
            {
                return find_Original(_currencyCode, _forUpdate, _useDefaultForUpdate);
            }
        }
        [DebuggerHidden]
        public static GER_CurrencyBank find([In] string _currencyCode)
        {
            bool _forUpdate = default;
            return find(_currencyCode, _forUpdate, true);
        }
        [DebuggerHidden]
        public static GER_CurrencyBank find([In] string _currencyCode, [In] bool _forUpdate)
        {
            return find(_currencyCode, _forUpdate, false);
        }
        public static GER_CurrencyBank find_Original([In] string _currencyCode, [In] bool _forUpdate, [In, DefaultParameterValue(true)] bool _useDefaultForUpdate)
        {
            XppPrePostArgs __xppPrePostArgs_xppParm = default;
            bool __trackingScopeEnegaged = false;
            try
            {
                Microsoft_Dynamics_AX_XppExecutionTraces.WriteEventXppMethodEnter(@"xppSource://Source/GlobalExchangeRates\AxTable_GER_CurrencyBank.xpp", "Dynamics.AX.Application.GER_CurrencyBank::find", 19);
                __trackingScopeEnegaged = ManagedSessionState.EnterPublisherScope("table:GER_CurrencyBank.find", 1, "Torlevia SRL");
                if (GER_CurrencyBank.findPreEventHandler != null || GER_CurrencyBank.findPostEventHandler != null)
                {
                    __xppPrePostArgs_xppParm = new XppPrePostArgs(null);
                    if (GER_CurrencyBank.findPreEventHandler != null)
                    {
                        __xppPrePostArgs_xppParm.addArg("_currencyCode", EdtHelper.GetEdtStringTruncated(_currencyCode, "CurrencyCode"));
                        __xppPrePostArgs_xppParm.addArg("_forUpdate", _forUpdate);
                        GER_CurrencyBank.findPreEventHandler(__xppPrePostArgs_xppParm);
                        _currencyCode = CastHelper.ObjectToString(__xppPrePostArgs_xppParm.getArg("_currencyCode"));
                        _forUpdate = CastHelper.ToBoolean(__xppPrePostArgs_xppParm.getArg("_forUpdate"));
                    }
                }
                GER_CurrencyBank __tmpTable5;
                {
                    GER_CurrencyBank __tmpTable6 = new GER_CurrencyBank();
                    _currencyCode = EdtHelper.GetEdtStringTruncated(_currencyCode, "CurrencyCode");
                    __tmpTable6.selectForUpdate(_forUpdate);
                    __tmpTable6.Find(__tmpTable6.__tablehandle());
                    __tmpTable6.FirstOnly();
                    GER_CurrencyBank __currencyBank_ParmBuffer = __tmpTable6;
                    PredefinedFunctions.Where(PredefinedFunctions.newBinNode(PredefinedFunctions.newFieldExpr(__currencyBank_ParmBuffer, GER_CurrencyBank.__k_CurrencyCode_ID), new valueNode(_currencyCode), 18), __tmpTable6);
                    __tmpTable6.EndFind();
                    __tmpTable5 = __tmpTable6;
                }
                if (GER_CurrencyBank.findPostEventHandler != null)
                {
                    __xppPrePostArgs_xppParm.setArg("_currencyCode", _currencyCode);
                    __xppPrePostArgs_xppParm.setArg("_forUpdate", _forUpdate);
                    __xppPrePostArgs_xppParm.setCalledWhen(XppEventHandlerCalledWhen.Post);
                    __xppPrePostArgs_xppParm.setReturnValue(__tmpTable5);
                    GER_CurrencyBank.findPostEventHandler(__xppPrePostArgs_xppParm);
                    Common __returnValue_tmp = CastHelper.ObjectToCommon(__xppPrePostArgs_xppParm.getReturnValue()) as Common;
                    if (__returnValue_tmp != null && __returnValue_tmp.GetType() != typeof(Common))
                    {
                        __tmpTable5 = (GER_CurrencyBank)__returnValue_tmp.GetMapTable();
                    }
                    else
                    {
                        __tmpTable5 = new GER_CurrencyBank();
                        __tmpTable5.SetNullCursor();
                    }
                }
                return __tmpTable5;
            }
            finally
            {
                Microsoft_Dynamics_AX_XppExecutionTraces.WriteEventXppMethodExit(@"xppSource://Source/GlobalExchangeRates\AxTable_GER_CurrencyBank.xpp", "Dynamics.AX.Application.GER_CurrencyBank::find", 19);
                if (__trackingScopeEnegaged)
                {
                    ManagedSessionState.LeavePublisherScope("table:GER_CurrencyBank.find", 1, "Torlevia SRL");
                }
            }
        }
        [DebuggerHidden]
        public bool checkBankSupport()
        {
            if (GER_CurrencyBank.GER_CurrencyBankCoCHelper.checkBankSupportList.Count > 0)
            {
                Stack<int> __callDepthManager__0 = default;
                try
                {
                    __callDepthManager__0 = ((GER_CurrencyBank)this).GER_CurrencyBankCoCHelper_getCallDepthManagerForDerivedInstancesSafe("checkBankSupport");
                    __callDepthManager__0.Push(0);
                    return GER_CurrencyBankCoCHelper.__extension_checkBankSupport((GER_CurrencyBank)this);
                }
                finally
                {
                    __callDepthManager__0.Pop();
                    if (__callDepthManager__0.Count <= 0)
                    {
                        ((GER_CurrencyBank)this).GER_CurrencyBankCoCHelper_clearCallDepthManagerForDerivedInstancesSafe("checkBankSupport");
                    }
                }
            }
            else
            {
                return checkBankSupport_Original();
            }
        }
        public bool checkBankSupport_Original()
        {
            XppPrePostArgs __xppPrePostArgs_xppParm = default;
            bool __trackingScopeEnegaged = false;
            bool returnValue;
            try
            {
                Microsoft_Dynamics_AX_XppExecutionTraces.WriteEventXppMethodEnter(@"xppSource://Source/GlobalExchangeRates\AxTable_GER_CurrencyBank.xpp", "Dynamics.AX.Application.GER_CurrencyBank::checkBankSupport", 53);
                __trackingScopeEnegaged = ManagedSessionState.EnterPublisherScope("table:GER_CurrencyBank.checkBankSupport", 1, "Torlevia SRL");
                if (GER_CurrencyBank.checkBankSupportPreEventHandler != null || GER_CurrencyBank.checkBankSupportPostEventHandler != null)
                {
                    __xppPrePostArgs_xppParm = new XppPrePostArgs(((GER_CurrencyBank)this));
                    if (GER_CurrencyBank.checkBankSupportPreEventHandler != null)
                    {
                        GER_CurrencyBank.checkBankSupportPreEventHandler(__xppPrePostArgs_xppParm);
                    }
                }
                string compCurrency = CompanyInfoHelper.standardCurrency();
                string refCurrency = GER_Provider.refCurrencyForBank(this.CentralBank);
                if (this.CentralBank == GER_GlobalExchangeRatesCentralBanks.Global)
                {
                    returnValue = Global.checkFailed(LabelHelper.GetLabel("MEM", "GER_Err_GlobalNotAllowedAsSource"));
                }
                else if (EqualHelper.Equal(refCurrency, @""))
                {
                    returnValue = Global.checkFailed(LabelHelper.GetLabel("MEM", "GER_Err_BankNoBaseCurrency"));
                }
                else if (EqualHelper.Equal(((GER_CurrencyBank)this).CurrencyCode, compCurrency))
                {
                    object[] __tmpVar1 = new object[1];
                    string __tmpVar2 = LabelHelper.GetLabel("MEM", "GER_Err_CurrencyIsAccounting");
                    __tmpVar1[0] = compCurrency;
                    returnValue = Global.checkFailed(PredefinedFunctions.strfmt(__tmpVar2, __tmpVar1));
                }
                else if (!EqualHelper.Equal(refCurrency, compCurrency) && !EqualHelper.Equal(refCurrency, ((GER_CurrencyBank)this).CurrencyCode))
                {
                    object[] __tmpVar3 = new object[4];
                    string __tmpVar4 = LabelHelper.GetLabel("MEM", "GER_Err_BankNotSupported");
                    __tmpVar3[0] = Global.enum2Symbol(Global.enumName2Id("GER_GlobalExchangeRatesCentralBanks"), (int)this.CentralBank);
                    __tmpVar3[1] = refCurrency;
                    __tmpVar3[2] = ((GER_CurrencyBank)this).CurrencyCode;
                    __tmpVar3[3] = compCurrency;
                    returnValue = Global.checkFailed(PredefinedFunctions.strfmt(__tmpVar4, __tmpVar3));
                }
                else
                {
                    returnValue = true;
                }
                if (GER_CurrencyBank.checkBankSupportPostEventHandler != null)
                {
                    __xppPrePostArgs_xppParm.setCalledWhen(XppEventHandlerCalledWhen.Post);
                    __xppPrePostArgs_xppParm.setReturnValue(returnValue);
                    GER_CurrencyBank.checkBankSupportPostEventHandler(__xppPrePostArgs_xppParm);
                    returnValue = CastHelper.ToBoolean(__xppPrePostArgs_xppParm.getReturnValue());
                }
                return returnValue;
            }
            finally
            {
                Microsoft_Dynamics_AX_XppExecutionTraces.WriteEventXppMethodExit(@"xppSource://Source/GlobalExchangeRates\AxTable_GER_CurrencyBank.xpp", "Dynamics.AX.Application.GER_CurrencyBank::checkBankSupport", 53);
                if (__trackingScopeEnegaged)
                {
                    ManagedSessionState.LeavePublisherScope("table:GER_CurrencyBank.checkBankSupport", 1, "Torlevia SRL");
                }
            }
        }
        [DebuggerHidden]
        public override bool validateWrite()
        {
            if (GER_CurrencyBank.GER_CurrencyBankCoCHelper.validateWriteList.Count > 0)
            {
                Stack<int> __callDepthManager__0 = default;
                try
                {
                    __callDepthManager__0 = ((GER_CurrencyBank)this).GER_CurrencyBankCoCHelper_getCallDepthManagerForDerivedInstancesSafe("validateWrite");
                    __callDepthManager__0.Push(0);
                    return GER_CurrencyBankCoCHelper.__extension_validateWrite((GER_CurrencyBank)this);
                }
                finally
                {
                    __callDepthManager__0.Pop();
                    if (__callDepthManager__0.Count <= 0)
                    {
                        ((GER_CurrencyBank)this).GER_CurrencyBankCoCHelper_clearCallDepthManagerForDerivedInstancesSafe("validateWrite");
                    }
                }
            }
            else
            {
                return validateWrite_Original();
            }
        }
        public bool validateWrite_Original()
        {
            XppPrePostArgs __xppPrePostArgs_xppParm = default;
            bool __trackingScopeEnegaged = false;
            bool returnValue;
            try
            {
                Microsoft_Dynamics_AX_XppExecutionTraces.WriteEventXppMethodEnter(@"xppSource://Source/GlobalExchangeRates\AxTable_GER_CurrencyBank.xpp", "Dynamics.AX.Application.GER_CurrencyBank::validateWrite", 65);
                __trackingScopeEnegaged = ManagedSessionState.EnterPublisherScope("table:GER_CurrencyBank.validateWrite", 1, "Torlevia SRL");
                if (GER_CurrencyBank.validateWritePreEventHandler != null || GER_CurrencyBank.validateWritePostEventHandler != null)
                {
                    __xppPrePostArgs_xppParm = new XppPrePostArgs(((GER_CurrencyBank)this));
                    if (GER_CurrencyBank.validateWritePreEventHandler != null)
                    {
                        GER_CurrencyBank.validateWritePreEventHandler(__xppPrePostArgs_xppParm);
                    }
                }
                bool superResult = base.validateWrite();
                if (superResult)
                {
                    superResult = checkBankSupport();
                }
                returnValue = superResult;
                if (GER_CurrencyBank.validateWritePostEventHandler != null)
                {
                    __xppPrePostArgs_xppParm.setCalledWhen(XppEventHandlerCalledWhen.Post);
                    __xppPrePostArgs_xppParm.setReturnValue(returnValue);
                    GER_CurrencyBank.validateWritePostEventHandler(__xppPrePostArgs_xppParm);
                    returnValue = CastHelper.ToBoolean(__xppPrePostArgs_xppParm.getReturnValue());
                }
                return returnValue;
            }
            finally
            {
                Microsoft_Dynamics_AX_XppExecutionTraces.WriteEventXppMethodExit(@"xppSource://Source/GlobalExchangeRates\AxTable_GER_CurrencyBank.xpp", "Dynamics.AX.Application.GER_CurrencyBank::validateWrite", 65);
                if (__trackingScopeEnegaged)
                {
                    ManagedSessionState.LeavePublisherScope("table:GER_CurrencyBank.validateWrite", 1, "Torlevia SRL");
                }
            }
        }
        private Stack<int> GER_CurrencyBankCoCHelper_getCallDepthManagerForDerivedInstancesSafe(string _methodName)
        {
            if (callDepthManagers == null)
            {
                callDepthManagers = new Dictionary<string, Stack<int>>();
            }
            Stack<int> callDepthManager;
            if (callDepthManagers.TryGetValue(_methodName, out callDepthManager))
            {
                return callDepthManager;
            }
            callDepthManager = new Stack<int>();
            callDepthManagers.Add(_methodName, callDepthManager);
            return callDepthManager;
        }
        private void GER_CurrencyBankCoCHelper_clearCallDepthManagerForDerivedInstancesSafe(string _methodName)
        {
            callDepthManagers.Remove(_methodName);
        }
        public static Stack<int> __callDepthManager__
        {
            get
            {
                return (Stack<int>)XppSessionStaticVariableHelper.GetObjectInSession(XppSessionStaticVariableHelper.GetKey((long)typeof(GER_CurrencyBank).TypeHandle.Value, 1));
            }
            set
            {
                XppSessionStaticVariableHelper.SetObjectInSession(XppSessionStaticVariableHelper.GetKey((long)typeof(GER_CurrencyBank).TypeHandle.Value, 1), value);
            }
        }
        [DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
        internal System.Object __Extensions
        {
            get => ExtensionClassDebugSupport.GetExtensionsOnObject(typeof(GER_CurrencyBank), this);
        }
        public class GER_CurrencyBankCoCHelper
        {
            public static List<__ExtensionWrap_findDelegate> findList = new List<__ExtensionWrap_findDelegate>(4);
            public static List<__ExtensionWrap_checkBankSupportDelegate> checkBankSupportList = new List<__ExtensionWrap_checkBankSupportDelegate>(4);
            public static List<Type> checkBankSupportTypeList = new List<Type>(4);
            public static List<__ExtensionWrap_validateWriteDelegate> validateWriteList = new List<__ExtensionWrap_validateWriteDelegate>(4);
            public static List<Type> validateWriteTypeList = new List<Type>(4);

            [DebuggerHidden]
            public static GER_CurrencyBank __extension_find(GER_CurrencyBank instance, string arg0, bool arg1, bool arg2)
            {
                Stack<int> __callDepthManager__1 = __callDepthManager__;
                Stack<int> __callDepthManager__2 = __callDepthManager__1;
                if ((__callDepthManager__1 != null) && ((findList != null) && (__callDepthManager__2.Count != 0)))
                {
                    int i;
                    if ((i = __callDepthManager__2.Peek()) < findList.Count)
                    {
                        __ExtensionWrap_findDelegate __currentHandler = findList[i];
                        string arg0_ = arg0;
                        bool arg1_ = arg1;
                        __callDepthManager__2.Pop();
                        __callDepthManager__2.Push(i + 1);
                        return __currentHandler(arg0_, arg1_);
                    }
                }
                return find_Original(arg0, arg1, arg2);
            }
            [DebuggerHidden]
            public static bool __extension_checkBankSupport(GER_CurrencyBank instance)
            {
                Stack<int> __callDepthManager__3 = instance.GER_CurrencyBankCoCHelper_getCallDepthManagerForDerivedInstancesSafe("checkBankSupport");
                Stack<int> __callDepthManager__4 = __callDepthManager__3;
                if ((__callDepthManager__3 != null) && ((checkBankSupportList != null) && (__callDepthManager__4.Count != 0)))
                {
                    int i;
                    if ((i = __callDepthManager__4.Peek()) < checkBankSupportList.Count)
                    {
                        while (i < checkBankSupportTypeList.Count)
                        {
                            bool __typeFilter1 = instance.GetType().Equals(checkBankSupportTypeList[i]) || instance.GetType().IsSubclassOf(checkBankSupportTypeList[i]);
                            if (__typeFilter1) break;
                            i++;
                        }
                        if (i < checkBankSupportList.Count)
                        {
                            __ExtensionWrap_checkBankSupportDelegate __currentHandler = checkBankSupportList[i];
                            GER_CurrencyBank instance_ = instance;
                            __callDepthManager__4.Pop();
                            __callDepthManager__4.Push(i + 1);
                            return __currentHandler(instance_);
                        }
                        __callDepthManager__4.Pop();
                        __callDepthManager__4.Push(i);
                    }
                }
                return instance.checkBankSupport_Original();
            }
            [DebuggerHidden]
            public static bool __extension_validateWrite(GER_CurrencyBank instance)
            {
                Stack<int> __callDepthManager__5 = instance.GER_CurrencyBankCoCHelper_getCallDepthManagerForDerivedInstancesSafe("validateWrite");
                Stack<int> __callDepthManager__6 = __callDepthManager__5;
                if ((__callDepthManager__5 != null) && ((validateWriteList != null) && (__callDepthManager__6.Count != 0)))
                {
                    int i;
                    if ((i = __callDepthManager__6.Peek()) < validateWriteList.Count)
                    {
                        while (i < validateWriteTypeList.Count)
                        {
                            bool __typeFilter1 = instance.GetType().Equals(validateWriteTypeList[i]) || instance.GetType().IsSubclassOf(validateWriteTypeList[i]);
                            if (__typeFilter1) break;
                            i++;
                        }
                        if (i < validateWriteList.Count)
                        {
                            __ExtensionWrap_validateWriteDelegate __currentHandler = validateWriteList[i];
                            GER_CurrencyBank instance_ = instance;
                            __callDepthManager__6.Pop();
                            __callDepthManager__6.Push(i + 1);
                            return __currentHandler(instance_);
                        }
                        __callDepthManager__6.Pop();
                        __callDepthManager__6.Push(i);
                    }
                }
                return instance.validateWrite_Original();
            }
        }
        public class GER_CurrencyBankDebuggerProxy
        {
            private GER_CurrencyBank debuggedObject;
            public GER_CurrencyBankDebuggerProxy(GER_CurrencyBank debuggedObject)
            {
                this.debuggedObject = debuggedObject;
            }
            public string CurrencyCode
            {
                get
                {
                    return (string)debuggedObject.GetDebuggerDisplay("CurrencyCode");
                }
                set
                {
                    debuggedObject.SetNullableFieldValue("CurrencyCode", value);
                }
            }
            public GER_GlobalExchangeRatesCentralBanks? CentralBank
            {
                get
                {
                    object __tmp = debuggedObject.GetDebuggerDisplay("CentralBank");
                    return __tmp != null ? (GER_GlobalExchangeRatesCentralBanks?)(GER_GlobalExchangeRatesCentralBanks)(int)__tmp : null;
                }
                set
                {
                    debuggedObject.SetNullableFieldValue("CentralBank", value);
                }
            }
            public object Base_Fields
            {
                get
                {
                    TableSystemFields _base_Fields = new TableSystemFields(debuggedObject);
                    return _base_Fields;
                }
            }
            public object Extension_Fields
            {
                get
                {
                    TableExtensionFields _extension_Fields = new TableExtensionFields(debuggedObject);
                    return _extension_Fields;
                }
            }
        }
        public delegate bool __ExtensionWrap_checkBankSupportDelegate(GER_CurrencyBank _instance);
        public delegate GER_CurrencyBank __ExtensionWrap_findDelegate(string _currencyCode, bool _forUpdate);
        public delegate bool __ExtensionWrap_validateWriteDelegate(GER_CurrencyBank _instance);
    }
}
