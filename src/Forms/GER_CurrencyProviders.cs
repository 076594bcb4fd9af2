namespace Dynamics.AX.Application.Forms
{
    using Microsoft.Dynamics.Ax.Xpp;
    using System;
    using System.CodeDom.Compiler;
    using System.Diagnostics;
    using System.Runtime.InteropServices;

    [CompilerType(CompilerElementType.Form)]
    public class GER_CurrencyProviders : FormRun
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public static readonly int formRunClassId;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private GER_CurrencyBank _GER_CurrencyBank;
        public FormDataSource GER_CurrencyBank_ds;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Query _GER_CurrencyBank_q;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private QueryRun _GER_CurrencyBank_qr;
        public Form form;
        public GER_CurrencyProviders element;
        private xArgs xArgs;
        private static Action<xFormRun> CreateFunctionForRegisteringExtensionDataMethodsUsedByFormExtensions;

        public GER_CurrencyProviders()
        {
            this.__InitFields();
            Args _args = new Args();
            _args.name("GER_CurrencyProviders");
            this.__SetupArgs(_args);
        }

        private void __InitFields()
        {
        }

        public override int handle()
        {
            return formRunClassId;
        }

        public override int kernelhandle()
        {
            return formRunClassId;
        }

        [GeneratedCode("xppc", "7.0.0.0")]
        static GER_CurrencyProviders()
        {
            try
            {
                formRunClassId = PredefinedFunctions.ClassName2Id("FormRun");
                ReflectionCallHelper.InitializeXppType("Form.GER_CurrencyProviders");
            }
            catch (Exception exception)
            {
                throw new ApplicationException("InvalidObjectIDAssignment: No ID could be assigned by runtime", exception);
            }
        }

        [GeneratedCode("xppc", "7.0.0.0")]
        public override void __InitMember()
        {
            bool publisherContextCreated = false;

            try
            {
                Microsoft.Dynamics.AX.XppExecutionTraces.Microsoft_Dynamics_AX_XppExecutionTraces.WriteEventXppMethodEnter(@"xppSource://Source/GlobalExchangeRates\AxForm_GER_CurrencyProviders.xpp", @"Dynamics.AX.Application.Forms.GER_CurrencyProviders::__InitMember", 0);
                publisherContextCreated = ManagedSessionState.EnterPublisherScope(@"form:GER_CurrencyProviders.__InitMember", 1, "GarsaVo");


                this.GER_CurrencyBank_ds = (FormDataSource)this.dataSource(@"GER_CurrencyBank");
            }
            finally
            {
                Microsoft.Dynamics.AX.XppExecutionTraces.Microsoft_Dynamics_AX_XppExecutionTraces.WriteEventXppMethodExit(@"xppSource://Source/GlobalExchangeRates\AxForm_GER_CurrencyProviders.xpp", @"Dynamics.AX.Application.Forms.GER_CurrencyProviders::__InitMember", 0);
                if (publisherContextCreated)
                    ManagedSessionState.LeavePublisherScope(@"form:GER_CurrencyProviders.__InitMember", 1, "GarsaVo");
            }
        }

        [GeneratedCode("xppc", "7.0.0.0")]
        public override void __InitDataMethods()
        {
            bool publisherContextCreated = false;

            try
            {
                Microsoft.Dynamics.AX.XppExecutionTraces.Microsoft_Dynamics_AX_XppExecutionTraces.WriteEventXppMethodEnter(@"xppSource://Source/GlobalExchangeRates\AxForm_GER_CurrencyProviders.xpp", @"Dynamics.AX.Application.Forms.GER_CurrencyProviders::__InitDataMethods", 0);
                publisherContextCreated = ManagedSessionState.EnterPublisherScope(@"form:GER_CurrencyProviders.__InitDataMethods", 1, "GarsaVo");

                if (CreateFunctionForRegisteringExtensionDataMethodsUsedByFormExtensions == null)
                    CreateFunctionForRegisteringExtensionDataMethodsUsedByFormExtensions = FormExtensionDataMethodResolver.CreateFunctionForRegisteringExtensionDataMethodsUsedByFormExtensions("GER_CurrencyProviders");
                CreateFunctionForRegisteringExtensionDataMethodsUsedByFormExtensions(this);
            }
            finally
            {
                Microsoft.Dynamics.AX.XppExecutionTraces.Microsoft_Dynamics_AX_XppExecutionTraces.WriteEventXppMethodExit(@"xppSource://Source/GlobalExchangeRates\AxForm_GER_CurrencyProviders.xpp", @"Dynamics.AX.Application.Forms.GER_CurrencyProviders::__InitDataMethods", 0);
                if (publisherContextCreated)
                    ManagedSessionState.LeavePublisherScope(@"form:GER_CurrencyProviders.__InitDataMethods", 1, "GarsaVo");
            }
        }

        public override void init()
        {
            bool publisherContextCreated = false;

            try
            {
                Microsoft.Dynamics.AX.XppExecutionTraces.Microsoft_Dynamics_AX_XppExecutionTraces.WriteEventXppMethodEnter(@"xppSource://Source/GlobalExchangeRates\AxForm_GER_CurrencyProviders.xpp", @"Dynamics.AX.Application.Forms.GER_CurrencyProviders::init", 0);
                publisherContextCreated = ManagedSessionState.EnterPublisherScope(@"form:GER_CurrencyProviders.init", 1, "GarsaVo");


                ReflectionCallHelper.TrackFormInitializationMethodStarted("init", this);
                try
                {
                    using (ReflectionCallHelper.DisposableInitExtDesignETWEvent())
                        __InitializeExtDesign(this);
                    base.init();
                }
                finally
                {
                    ReflectionCallHelper.TrackFormInitializationMethodEnded("init", this);
                }
            }
            finally
            {
                Microsoft.Dynamics.AX.XppExecutionTraces.Microsoft_Dynamics_AX_XppExecutionTraces.WriteEventXppMethodExit(@"xppSource://Source/GlobalExchangeRates\AxForm_GER_CurrencyProviders.xpp", @"Dynamics.AX.Application.Forms.GER_CurrencyProviders::init", 0);
                if (publisherContextCreated)
                    ManagedSessionState.LeavePublisherScope(@"form:GER_CurrencyProviders.init", 1, "GarsaVo");
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
        internal object __Extensions
        {
            get
            {
                return ExtensionClassDebugSupport.GetExtensionsOnObject(typeof(GER_CurrencyProviders), this);
            }
        }

        private GER_CurrencyBank GER_CurrencyBank
        {
            get
            {
                if (_GER_CurrencyBank == null)
                {
                    FormObjectSet formObjectSet = (FormObjectSet)this.dataSource(@"GER_CurrencyBank");
                    if (formObjectSet == null)
                        return new GER_CurrencyBank();
                    _GER_CurrencyBank = formObjectSet.cursor() as GER_CurrencyBank;
                }
                return _GER_CurrencyBank;
            }
            set
            {
                _GER_CurrencyBank = value;
            }
        }

        private Query GER_CurrencyBank_q
        {
            get
            {
                if (_GER_CurrencyBank_q == null)
                {
                    FormObjectSet formObjectSet = (FormObjectSet)this.dataSource(@"GER_CurrencyBank");
                    _GER_CurrencyBank_q = ((FormDataSource)formObjectSet).query();
                }
                return _GER_CurrencyBank_q;
            }
            set
            {
                _GER_CurrencyBank_q = value;
            }
        }

        private QueryRun GER_CurrencyBank_qr
        {
            get
            {
                if (_GER_CurrencyBank_qr == null)
                {
                    FormObjectSet formObjectSet = (FormObjectSet)this.dataSource(@"GER_CurrencyBank");
                    _GER_CurrencyBank_qr = ((FormDataSource)formObjectSet).queryRun();
                }
                return _GER_CurrencyBank_qr;
            }
            set
            {
                _GER_CurrencyBank_qr = value;
            }
        }

        private void __SetupArgs(xArgs _xArgs)
        {
            this.xArgs = _xArgs;
            if (this.xArgs.@object() == null)
                this.xArgs.name("GER_CurrencyProviders");
            this.element = this;
            this.@new(this.xArgs);
            this.form = this.form();
            RegisterXppILImplementation(@"Forms.GER_CurrencyProviders");
        }

        public GER_CurrencyProviders(xArgs _xArgs)
        {
            this.__InitFields();
            this.__SetupArgs(_xArgs);
        }
        
        internal static Form __InitializeExtDesign([In] FormRun formRun)
        {
            bool publisherContextCreated = false;

            try
            {
                Microsoft.Dynamics.AX.XppExecutionTraces.Microsoft_Dynamics_AX_XppExecutionTraces.WriteEventXppMethodEnter(@"xppSource://Source/GlobalExchangeRates\AxForm_GER_CurrencyProviders.xpp", @"Dynamics.AX.Application.Forms.GER_CurrencyProviders::__InitializeExtDesign", 33);
                publisherContextCreated = ManagedSessionState.EnterPublisherScope(@"form:GER_CurrencyProviders.__InitializeExtDesign", 1, "GarsaVo");


                Form form = formRun.form();
                FormBuildDesign formBuildDesign = null;
                FormBuildControl formBuildControl1 = null;
                FormBuildDataSource formBuildDataSource = null;
                QuickFilterControlBuild quickFilterControlBuild = null;

                formBuildDesign = form.design();
                formBuildDataSource = form.dataSource(@"GER_CurrencyBank");

                formBuildControl1 = formBuildDesign.control(@"FormGroupControl1") as FormBuildControl;

                quickFilterControlBuild = (QuickFilterControlBuild)formBuildControl1.addControlEx(@"QuickFilterControl", @"QuickFilterControl1", (FormBuildControl)null, true);
                quickFilterControlBuild.name(@"QuickFilterControl1");

                return form;
            }
            finally
            {
                Microsoft.Dynamics.AX.XppExecutionTraces.Microsoft_Dynamics_AX_XppExecutionTraces.WriteEventXppMethodExit(@"xppSource://Source/GlobalExchangeRates\AxForm_GER_CurrencyProviders.xpp", @"Dynamics.AX.Application.Forms.GER_CurrencyProviders::__InitializeExtDesign", 33);
                if (publisherContextCreated)
                    ManagedSessionState.LeavePublisherScope(@"form:GER_CurrencyProviders.__InitializeExtDesign", 1, "GarsaVo");
            }

        }

        public class GER_CurrencyProvidersCoCHelper
        {
        }
    }
}
