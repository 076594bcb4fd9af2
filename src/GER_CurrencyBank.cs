#pragma warning disable 108

namespace Dynamics.AX.Application
{
    using System;

    [System.Diagnostics.DebuggerTypeProxyAttribute(typeof(GER_CurrencyBank.GER_CurrencyBankDebuggerProxy))]
    [Microsoft.Dynamics.Ax.Xpp.CompilerTypeAttribute(Microsoft.Dynamics.Ax.Xpp.CompilerElementType.Table)]
    [System.SerializableAttribute()]
    public  class GER_CurrencyBank : Microsoft.Dynamics.Ax.Xpp.Common
    {
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        public static readonly int __k_GER_CurrencyBankId;

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        public static readonly int __k_CurrencyCode_ID;

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        public static readonly int __k_CentralBank_ID;

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        public static readonly int __k_SourceRole_ID;
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        public static readonly int __k_CurrencyIdx_Idx_ID;

        public static Microsoft.Dynamics.Ax.Xpp.XppPrePostDelegate findPreHandler = null;

        public static Microsoft.Dynamics.Ax.Xpp.XppPrePostDelegate findPostHandler = null;

        public static Microsoft.Dynamics.Ax.Xpp.XppPrePostDelegate checkBankSupportPreHandler = null;

        public static Microsoft.Dynamics.Ax.Xpp.XppPrePostDelegate checkBankSupportPostHandler = null;

        public static Microsoft.Dynamics.Ax.Xpp.XppPrePostDelegate validateWritePreHandler = null;

        public static Microsoft.Dynamics.Ax.Xpp.XppPrePostDelegate validateWritePostHandler = null;

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private System.Collections.Generic.Dictionary<string, System.Collections.Generic.Stack<int>> callStacks = null;

        public  GER_CurrencyBank():
                    base(__k_GER_CurrencyBankId)
        {
        }

        [System.CodeDom.Compiler.GeneratedCodeAttribute("xppc", "7.0.0.0")]
        static GER_CurrencyBank()
        {
            try
            {
                GER_CurrencyBank.__k_GER_CurrencyBankId = Microsoft.Dynamics.Ax.Xpp.PredefinedFunctions.Tablename2id("GER_CurrencyBank");
                Microsoft.Dynamics.Ax.Xpp.ReflectionCallHelper.InitializeXppType("GER_CurrencyBank");
                GER_CurrencyBank.__k_CurrencyCode_ID = Microsoft.Dynamics.Ax.Xpp.PredefinedFunctions.Fieldname2id(__k_GER_CurrencyBankId, "CurrencyCode");
                GER_CurrencyBank.__k_CentralBank_ID = Microsoft.Dynamics.Ax.Xpp.PredefinedFunctions.Fieldname2id(__k_GER_CurrencyBankId, "CentralBank");
                GER_CurrencyBank.__k_SourceRole_ID = Microsoft.Dynamics.Ax.Xpp.PredefinedFunctions.Fieldname2id(__k_GER_CurrencyBankId, "SourceRole");
                GER_CurrencyBank.__k_CurrencyIdx_Idx_ID = Microsoft.Dynamics.Ax.Xpp.PredefinedFunctions.Indexname2id(__k_GER_CurrencyBankId, "CurrencyIdx");
            }
            catch (Exception _ex)
            {
                throw new System.ApplicationException("InvalidObjectIDAssignment: No ID could be assigned by runtime", _ex);
            }
        }

        public  GER_CurrencyBank(int _tableNum) : base(_tableNum)
        {
        }

        public  GER_CurrencyBank(Microsoft.Dynamics.AX.DataAccess.Kernel.ICursor c) : base(c)
        {
        }

        public override Microsoft.Dynamics.Ax.Xpp.Common makeRecord()
        {
            return new Dynamics.AX.Application.GER_CurrencyBank();
        }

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

        public GER_CurrencySourceRole SourceRole
        {
            get
            {
                return (GER_CurrencySourceRole)this.Field(GER_CurrencyBank.__k_SourceRole_ID);
            }
            set
            {
                this.FieldSet(value, GER_CurrencyBank.__k_SourceRole_ID);
            }
        }

        public override int __tablehandle()
        {
            return __k_GER_CurrencyBankId;
        }

        public new GER_CurrencyBank orig()
        {
            Microsoft.Dynamics.Ax.Xpp.Common record = base.orig();
            GER_CurrencyBank ret;

            if (record.GetType() != typeof(Microsoft.Dynamics.Ax.Xpp.Common))
            {
                ret = (GER_CurrencyBank) record.GetMapTable();
            }
            else
            {
                ret = new GER_CurrencyBank();
                ret.SetNullCursor();
            }

            return ret;
        }

        public new GER_CurrencyBank data()
        {
            Microsoft.Dynamics.Ax.Xpp.Common record = base.data();
            GER_CurrencyBank ret;

            if (record.GetType() != typeof(Microsoft.Dynamics.Ax.Xpp.Common))
            {
                ret = (GER_CurrencyBank) record.GetMapTable();
            }
            else
            {
                ret = new GER_CurrencyBank();
                ret.SetNullCursor();
            }

            return ret;
        }

        public new GER_CurrencyBank data(Microsoft.Dynamics.Ax.Xpp.Common other)
        {
            Microsoft.Dynamics.Ax.Xpp.Common record = base.data(other);
            GER_CurrencyBank ret;

            if (record.GetType() != typeof(Microsoft.Dynamics.Ax.Xpp.Common))
            {
                ret = (GER_CurrencyBank) record.GetMapTable();
            }
            else
            {
                ret = new GER_CurrencyBank();
                ret.SetNullCursor();
            }

            return ret;
        }

        public delegate Dynamics.AX.Application.GER_CurrencyBank FindDelegate(
            string p0, 
            bool p1);

        public delegate bool CheckBankSupportDelegate(
            Dynamics.AX.Application.GER_CurrencyBank p0);

        public delegate bool ValidateWriteDelegate(
            GER_CurrencyBank p0);

        public class GER_CurrencyBankCoCHelper
        {
            public static System.Collections.Generic.List<GER_CurrencyBank.FindDelegate> findList = new System.Collections.Generic.List<GER_CurrencyBank.FindDelegate>(4);

            public static System.Collections.Generic.List<GER_CurrencyBank.CheckBankSupportDelegate> checkBankSupportList = new System.Collections.Generic.List<GER_CurrencyBank.CheckBankSupportDelegate>(4);

            public static System.Collections.Generic.List<Type> checkBankSupportTypeList = new System.Collections.Generic.List<Type>(4);

            public static System.Collections.Generic.List<GER_CurrencyBank.ValidateWriteDelegate> validateWriteList = new System.Collections.Generic.List<GER_CurrencyBank.ValidateWriteDelegate>(4);

            public static System.Collections.Generic.List<Type> validateWriteTypeList = new System.Collections.Generic.List<Type>(4);

            [System.Diagnostics.DebuggerHidden()]
            public static Dynamics.AX.Application.GER_CurrencyBank nextFind(Dynamics.AX.Application.GER_CurrencyBank instance, string arg0, bool arg1, bool extFlag)
            {
                System.Collections.Generic.Stack<int> stack = GER_CurrencyBank.getFindStack();

                if (stack != null && findList != null && stack.Count != 0)
                {
                    int index;

                    if ((index = stack.Peek()) < findList.Count)
                    {
                        var next = findList[index];
                        stack.Pop();
                        stack.Push(index + 1);
                        return next.Invoke(arg0, arg1);
                    }
                }

                return GER_CurrencyBank.findOriginal(arg0, arg1, extFlag);
            }

            [System.Diagnostics.DebuggerHidden()]
            public static bool nextCheckBankSupport(GER_CurrencyBank instance)
            {
                System.Collections.Generic.Stack<int> stack = instance.getCallStack("checkBankSupport");

                if (stack != null && checkBankSupportList != null && stack.Count != 0)
                {
                    int index;

                    if ((index = stack.Peek()) < checkBankSupportList.Count)
                    {
                        while (index < checkBankSupportTypeList.Count
                            && !(instance.GetType().Equals(checkBankSupportTypeList[index]) || instance.GetType().IsSubclassOf(checkBankSupportTypeList[index])))
                        {
                            index++;
                        }

                        if (index < checkBankSupportList.Count)
                        {
                            var next = checkBankSupportList[index];
                            stack.Pop();
                            stack.Push(index + 1);
                            return next.Invoke(instance);
                        }

                        stack.Pop();
                        stack.Push(index);
                    }
                }

                return instance.checkBankSupportOriginal();
            }

            [System.Diagnostics.DebuggerHidden()]
            public static bool nextValidateWrite(GER_CurrencyBank instance)
            {
                System.Collections.Generic.Stack<int> stack = instance.getCallStack("validateWrite");

                if (stack != null && validateWriteList != null && stack.Count != 0)
                {
                    int index;

                    if ((index = stack.Peek()) < validateWriteList.Count)
                    {
                        while (index < validateWriteTypeList.Count
                            && !(instance.GetType().Equals(validateWriteTypeList[index]) || instance.GetType().IsSubclassOf(validateWriteTypeList[index])))
                        {
                            index++;
                        }

                        if (index < validateWriteList.Count)
                        {
                            var next = validateWriteList[index];
                            stack.Pop();
                            stack.Push(index + 1);
                            return next.Invoke(instance);
                        }

                        stack.Pop();
                        stack.Push(index);
                    }
                }

                return instance.validateWriteOriginal();
            }
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        [Microsoft.Dynamics.Ax.Xpp.OptionalParameterGeneratedMethodAttribute()]
        [System.Diagnostics.DebuggerHidden]
        public static GER_CurrencyBank find(
            [System.Runtime.InteropServices.InAttribute()] string _currencyCode, 
            [System.Runtime.InteropServices.InAttribute()] bool _forUpdate, 
            [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.DefaultParameterValueAttribute(true)] bool extFlag)
        {
            if (extFlag)
            {
                _forUpdate = false;
            }

            if (GER_CurrencyBankCoCHelper.findList.Count > 0)
            {
                try
                {
                    if (getFindStack() == null)
                    {
                        setFindStack(new System.Collections.Generic.Stack<int>());
                    }

                    getFindStack().Push(0);
                    return GER_CurrencyBankCoCHelper.nextFind(null, _currencyCode, _forUpdate, extFlag);
                }
                finally
                {
                    getFindStack().Pop();

                    if (getFindStack().Count <= 0)
                    {
                        setFindStack(null);
                    }
                }
            }
            else
            {
                return findOriginal(_currencyCode, _forUpdate, extFlag);
            }
        }

        [System.Diagnostics.DebuggerHidden]
        public static GER_CurrencyBank find(
            [System.Runtime.InteropServices.InAttribute()] string _currencyCode)
        {
            return find(_currencyCode, false, true);
        }

        [System.Diagnostics.DebuggerHidden]
        public static GER_CurrencyBank find(
            [System.Runtime.InteropServices.InAttribute()] string _currencyCode, 
            [System.Runtime.InteropServices.InAttribute()] bool _forUpdate)
        {
            return find(_currencyCode, _forUpdate, false);
        }

        public static GER_CurrencyBank findOriginal(
            [System.Runtime.InteropServices.InAttribute()] string _currencyCode, 
            [System.Runtime.InteropServices.InAttribute()] bool _forUpdate, 
            [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.DefaultParameterValueAttribute(true)] bool extFlag)
        {
            Microsoft.Dynamics.Ax.Xpp.XppPrePostArgs _find_Args = default(Microsoft.Dynamics.Ax.Xpp.XppPrePostArgs);
            bool _xppPublisherScopeSet_Xpp = false;

            GER_CurrencyBank CurrencyBank;
            try
            {
                Microsoft.Dynamics.AX.XppExecutionTraces.Microsoft_Dynamics_AX_XppExecutionTraces.WriteEventXppMethodEnter("xppSource://Source/GlobalExchangeRates\\AxTable_GER_CurrencyBank.xpp", "Dynamics.AX.Application.GER_CurrencyBank::find", 19);
                _xppPublisherScopeSet_Xpp = Microsoft.Dynamics.Ax.Xpp.ManagedSessionState.EnterPublisherScope("table:GER_CurrencyBank.find", 1, "Fabrikam Software");
                if(findPreHandler != null || findPostHandler != null)
                {
                    _find_Args = new Microsoft.Dynamics.Ax.Xpp.XppPrePostArgs(null);
                    if(findPreHandler != null)
                    {
                        _find_Args.addArg("_currencyCode", Microsoft.Dynamics.Ax.Xpp.EdtHelper.GetEdtStringTruncated(_currencyCode, "CurrencyCode"));
                        _find_Args.addArg("_forUpdate", _forUpdate);
                        findPreHandler(_find_Args);
                        _currencyCode = Microsoft.Dynamics.Ax.Xpp.CastHelper.ObjectToString(_find_Args.getArg("_currencyCode"));
                        _forUpdate = Microsoft.Dynamics.Ax.Xpp.CastHelper.ToBoolean(_find_Args.getArg("_forUpdate"));
                    }
                }

                GER_CurrencyBank _CurrencyBank_1 = new GER_CurrencyBank();

                _currencyCode = Microsoft.Dynamics.Ax.Xpp.EdtHelper.GetEdtStringTruncated(_currencyCode, "CurrencyCode");

                _CurrencyBank_1.selectForUpdate(_forUpdate);
                _CurrencyBank_1.Find(_CurrencyBank_1.__tablehandle());
       
                _CurrencyBank_1.FirstOnly();

                Dynamics.AX.Application.GER_CurrencyBank _CurrencyBank = _CurrencyBank_1;

                Microsoft.Dynamics.Ax.Xpp.PredefinedFunctions.Where(Microsoft.Dynamics.Ax.Xpp.PredefinedFunctions.newBinNode(Microsoft.Dynamics.Ax.Xpp.PredefinedFunctions.newFieldExpr(_CurrencyBank, Dynamics.AX.Application.GER_CurrencyBank.__k_CurrencyCode_ID), new Microsoft.Dynamics.Ax.Xpp.valueNode( _currencyCode), 18/*==*/), _CurrencyBank_1);

                _CurrencyBank_1.EndFind();

                CurrencyBank = _CurrencyBank_1;

                if(findPostHandler != null)
                {
                    _find_Args.setArg("_currencyCode", _currencyCode);
                    _find_Args.setArg("_forUpdate", _forUpdate);
                    _find_Args.setCalledWhen(Microsoft.Dynamics.Ax.Xpp.XppEventHandlerCalledWhen.Post);
                    _find_Args.setReturnValue(CurrencyBank);
                    findPostHandler(_find_Args);
                    object returnValue = Microsoft.Dynamics.Ax.Xpp.CastHelper.ObjectToCommon(_find_Args.getReturnValue());
                    Microsoft.Dynamics.Ax.Xpp.Common returnRecord = returnValue as Microsoft.Dynamics.Ax.Xpp.Common;
                    Dynamics.AX.Application.GER_CurrencyBank tmpReturnValue;
                    if ((returnValue != null) && (returnValue.GetType() != typeof(Microsoft.Dynamics.Ax.Xpp.Common)) && (returnRecord != null))
                    {
                        tmpReturnValue = (Dynamics.AX.Application.GER_CurrencyBank) returnRecord.GetMapTable();
                    }
                    else
                    {
                        tmpReturnValue = new Dynamics.AX.Application.GER_CurrencyBank();
                        tmpReturnValue.SetNullCursor();
                    }
                    CurrencyBank = tmpReturnValue;
                }
            }
            finally
            {
                Microsoft.Dynamics.AX.XppExecutionTraces.Microsoft_Dynamics_AX_XppExecutionTraces.WriteEventXppMethodExit("xppSource://Source/GlobalExchangeRates\\AxTable_GER_CurrencyBank.xpp", "Dynamics.AX.Application.GER_CurrencyBank::find", 19);
                if (_xppPublisherScopeSet_Xpp)
                {
                    Microsoft.Dynamics.Ax.Xpp.ManagedSessionState.LeavePublisherScope("table:GER_CurrencyBank.find", 1, "Fabrikam Software");
                }
            }
            return CurrencyBank;
        }

        [System.Diagnostics.DebuggerHidden]
        public bool checkBankSupport()
        {
            if (GER_CurrencyBankCoCHelper.checkBankSupportList.Count > 0)
            {
                System.Collections.Generic.Stack<int> callStack = default(System.Collections.Generic.Stack<int>);

                try
                {
                    callStack = this.getCallStack("checkBankSupport");
                    callStack.Push(0);
                    return GER_CurrencyBankCoCHelper.nextCheckBankSupport(this);
                }
                finally
                {
                    callStack.Pop();

                    if (callStack.Count <= 0)
                    {
                        this.removeCallStack("checkBankSupport");
                    }
                }
            }
            else
            {
                return checkBankSupportOriginal();
            }
        }

        public bool checkBankSupportOriginal()
        {
            Microsoft.Dynamics.Ax.Xpp.XppPrePostArgs _checkBankSupport_Args = default(Microsoft.Dynamics.Ax.Xpp.XppPrePostArgs);
            bool _xppPublisherScopeSet_Xpp = false;

            bool _result;

            try
            {
                Microsoft.Dynamics.AX.XppExecutionTraces.Microsoft_Dynamics_AX_XppExecutionTraces.WriteEventXppMethodEnter("xppSource://Source/GlobalExchangeRates\\AxTable_GER_CurrencyBank.xpp", "Dynamics.AX.Application.GER_CurrencyBank::checkBankSupport", 67);
                _xppPublisherScopeSet_Xpp = Microsoft.Dynamics.Ax.Xpp.ManagedSessionState.EnterPublisherScope("table:GER_CurrencyBank.checkBankSupport", 1, "Fabrikam Software");
                if(checkBankSupportPreHandler != null || checkBankSupportPostHandler != null)
                {
                    _checkBankSupport_Args = new Microsoft.Dynamics.Ax.Xpp.XppPrePostArgs(this);
                    if(checkBankSupportPreHandler != null)
                    {
                        checkBankSupportPreHandler(_checkBankSupport_Args);
                    }
                }
                string accCurr = CompanyInfoHelper.standardCurrency();
                string baseCurr = GER_Provider.refCurrencyForBank(this.CentralBank);

                if (CentralBank == GER_GlobalExchangeRatesCentralBanks.GLOBAL)
                {
                    _result = Global.checkFailed(Microsoft.Dynamics.Ax.Xpp.LabelHelper.GetLabel("MEM", "GER_Err_GlobalNotAllowedAsSource"));
                }
                else if (Microsoft.Dynamics.Ax.Xpp.EqualHelper.Equal(baseCurr, ""))
                {
                    _result = Global.checkFailed(Microsoft.Dynamics.Ax.Xpp.LabelHelper.GetLabel("MEM", "GER_Err_BankNoBaseCurrency"));
                }
                else if (SourceRole == GER_CurrencySourceRole.BaseSource)
                {
                    if (!Microsoft.Dynamics.Ax.Xpp.EqualHelper.Equal(baseCurr, CurrencyCode))
                    {
                        _result = Global.checkFailed(Microsoft.Dynamics.Ax.Xpp.PredefinedFunctions.strfmt(Microsoft.Dynamics.Ax.Xpp.LabelHelper.GetLabel("MEM", "GER_Err_ProviderBaseMismatch"), new object[] { Global.enum2Symbol(Global.enumName2Id("GER_GlobalExchangeRatesCentralBanks"), (int)CentralBank), baseCurr, CurrencyCode }));
                    }
                    else { _result = true; }
                }
                else
                {
                    if (Microsoft.Dynamics.Ax.Xpp.EqualHelper.Equal(this.CurrencyCode, accCurr))
                    {
                        _result = Global.checkFailed(Microsoft.Dynamics.Ax.Xpp.PredefinedFunctions.strfmt(Microsoft.Dynamics.Ax.Xpp.LabelHelper.GetLabel("MEM", "GER_Err_CurrencyIsAccounting"), new object[] { accCurr }));
                    }
                    else if (!Microsoft.Dynamics.Ax.Xpp.EqualHelper.Equal(baseCurr, accCurr) && !Microsoft.Dynamics.Ax.Xpp.EqualHelper.Equal(baseCurr, this.CurrencyCode))
                    {
                        _result = Global.checkFailed(Microsoft.Dynamics.Ax.Xpp.PredefinedFunctions.strfmt(Microsoft.Dynamics.Ax.Xpp.LabelHelper.GetLabel("MEM", "GER_Err_BankNotSupported"), new object[] { Global.enum2Symbol(Global.enumName2Id("GER_GlobalExchangeRatesCentralBanks"), (int)CentralBank), baseCurr, CurrencyCode, accCurr }));
                    }
                    else { _result = true; }
                }

                if(checkBankSupportPostHandler != null)
                {
                    _checkBankSupport_Args.setCalledWhen(Microsoft.Dynamics.Ax.Xpp.XppEventHandlerCalledWhen.Post);
                    _checkBankSupport_Args.setReturnValue(_result);
                    checkBankSupportPostHandler(_checkBankSupport_Args);
                    _result = Microsoft.Dynamics.Ax.Xpp.CastHelper.ToBoolean(_checkBankSupport_Args.getReturnValue());
                }
            }
            finally
            {
                Microsoft.Dynamics.AX.XppExecutionTraces.Microsoft_Dynamics_AX_XppExecutionTraces.WriteEventXppMethodExit("xppSource://Source/GlobalExchangeRates\\AxTable_GER_CurrencyBank.xpp", "Dynamics.AX.Application.GER_CurrencyBank::checkBankSupport", 67);
                if (_xppPublisherScopeSet_Xpp)
                {
                    Microsoft.Dynamics.Ax.Xpp.ManagedSessionState.LeavePublisherScope("table:GER_CurrencyBank.checkBankSupport", 1, "Fabrikam Software");
                }
            }
            return _result;
        }

        [System.Diagnostics.DebuggerHidden()]
        public override bool validateWrite()
        {
            if (GER_CurrencyBankCoCHelper.validateWriteList.Count > 0)
            {
                System.Collections.Generic.Stack<int> callStack = default(System.Collections.Generic.Stack<int>);

                try
                {
                    callStack = this.getCallStack("validateWrite");
                    callStack.Push(0);
                    return GER_CurrencyBankCoCHelper.nextValidateWrite(this);
                }
                finally
                {
                    callStack.Pop();

                    if (callStack.Count <= 0)
                    {
                        this.removeCallStack("validateWrite");
                    }
                }
            }
            else
            {
                return validateWriteOriginal();
            }
        }

        public bool validateWriteOriginal()
        {
            Microsoft.Dynamics.Ax.Xpp.XppPrePostArgs _validateWrite_Args = default(Microsoft.Dynamics.Ax.Xpp.XppPrePostArgs);
            bool _xppPublisherScopeSet_Xpp = false;

            bool _result;

            try
            {
                Microsoft.Dynamics.AX.XppExecutionTraces.Microsoft_Dynamics_AX_XppExecutionTraces.WriteEventXppMethodEnter("xppSource://Source/GlobalExchangeRates\\AxTable_GER_CurrencyBank.xpp", "Dynamics.AX.Application.GER_CurrencyBank::validateWrite", 79);
                _xppPublisherScopeSet_Xpp = Microsoft.Dynamics.Ax.Xpp.ManagedSessionState.EnterPublisherScope("table:GER_CurrencyBank.validateWrite", 1, "Fabrikam Software");
                if(validateWritePreHandler != null || validateWritePostHandler != null)
                {
                    _validateWrite_Args = new Microsoft.Dynamics.Ax.Xpp.XppPrePostArgs(this);
                    if(validateWritePreHandler != null)
                    {
                        validateWritePreHandler(_validateWrite_Args);
                    }
                }
                bool ret = base.validateWrite();

                if (ret)
                {
                    ret = this.checkBankSupport();
                }

                _result = ret;

                if(validateWritePostHandler != null)
                {
                    _validateWrite_Args.setCalledWhen(Microsoft.Dynamics.Ax.Xpp.XppEventHandlerCalledWhen.Post);
                    _validateWrite_Args.setReturnValue(_result);
                    validateWritePostHandler(_validateWrite_Args);
                    _result = Microsoft.Dynamics.Ax.Xpp.CastHelper.ToBoolean(_validateWrite_Args.getReturnValue());
                }
            }
            finally
            {
                Microsoft.Dynamics.AX.XppExecutionTraces.Microsoft_Dynamics_AX_XppExecutionTraces.WriteEventXppMethodExit("xppSource://Source/GlobalExchangeRates\\AxTable_GER_CurrencyBank.xpp", "Dynamics.AX.Application.GER_CurrencyBank::validateWrite", 79);
                if (_xppPublisherScopeSet_Xpp)
                {
                    Microsoft.Dynamics.Ax.Xpp.ManagedSessionState.LeavePublisherScope("table:GER_CurrencyBank.validateWrite", 1, "Fabrikam Software");
                }
            }
            return _result;
        }

        private System.Collections.Generic.Stack<int> getCallStack(string _methodName)
        {
            if (this.callStacks == null)
            {
                this.callStacks = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.Stack<int>>();
            }

            System.Collections.Generic.Stack<int> stack;

            if (this.callStacks.TryGetValue(_methodName, out stack))
            {
                return stack;
            }

            stack = new System.Collections.Generic.Stack<int>();

            this.callStacks.Add(_methodName, stack);

            return stack;
        }

        private void removeCallStack(string _methodName)
        {
            this.callStacks.Remove(_methodName);
        }

        [System.Runtime.CompilerServices.SpecialName]
        public static System.Collections.Generic.Stack<int> getFindStack()
        {
            return (System.Collections.Generic.Stack<int>)(Microsoft.Dynamics.Ax.Xpp.XppSessionStaticVariableHelper.GetObjectInSession(Microsoft.Dynamics.Ax.Xpp.XppSessionStaticVariableHelper.GetKey((long)typeof(GER_CurrencyBank).TypeHandle.Value, 1)));
        }

        [System.Runtime.CompilerServices.SpecialName]
        public static void setFindStack(System.Collections.Generic.Stack<int> value)
        {
            Microsoft.Dynamics.Ax.Xpp.XppSessionStaticVariableHelper.SetObjectInSession(Microsoft.Dynamics.Ax.Xpp.XppSessionStaticVariableHelper.GetKey((long)typeof(GER_CurrencyBank).TypeHandle.Value, 1), value);
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.RootHidden)]
        internal object __Extensions
        {
            get
            {
                return Microsoft.Dynamics.Ax.Xpp.ExtensionClassDebugSupport.GetExtensionsOnObject(typeof(Dynamics.AX.Application.GER_CurrencyBank), this);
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
                    this.debuggedObject.SetNullableFieldValue("CurrencyCode", value);
                }
            }

            public Nullable<GER_GlobalExchangeRatesCentralBanks> CentralBank
            {
                get
                {
                    object debuggerDisplayReturnValue = debuggedObject.GetDebuggerDisplay("CentralBank");
                    return (debuggerDisplayReturnValue == null) ? default(Nullable<GER_GlobalExchangeRatesCentralBanks>) : new Nullable<GER_GlobalExchangeRatesCentralBanks>((GER_GlobalExchangeRatesCentralBanks)(int)debuggerDisplayReturnValue);
                }
                set
                {
                    debuggedObject.SetNullableFieldValue("CentralBank", value);
                }
            }

            public Nullable<GER_CurrencySourceRole> SourceRole
            {
                get
                {
                    object debuggerDisplayReturnValue = debuggedObject.GetDebuggerDisplay("SourceRole");
                    return (debuggerDisplayReturnValue == null) ? default(Nullable<GER_CurrencySourceRole>) : new Nullable<GER_CurrencySourceRole>((GER_CurrencySourceRole)(int)debuggerDisplayReturnValue);
                }
                set
                {
                    debuggedObject.SetNullableFieldValue("SourceRole", value);
                }
            }

            public object Base_Fields
            {
                get
                {
                    Microsoft.Dynamics.Ax.Xpp.TableSystemFields fields = new Microsoft.Dynamics.Ax.Xpp.TableSystemFields(debuggedObject);
                    return fields;
                }
            }

            public object Extension_Fields
            {
                get
                {
                    Microsoft.Dynamics.Ax.Xpp.TableExtensionFields fields = new Microsoft.Dynamics.Ax.Xpp.TableExtensionFields(debuggedObject);
                    return fields;
                }
            }
        }
    }
}
