/*
 * Registers a GER_Provider handler on an ExchangeRateImportOperation delegate when InitMethod is
 * called; InitMethod1 registers nothing.
 */
namespace Dynamics.AX.Application.EventHandler
{
    using System;
    using System.Diagnostics;
    using Microsoft.Dynamics.Ax.Xpp;

    public class EventHandlersInitializeClass
    {
        [DebuggerHidden, DebuggerStepThrough]
        public static void InitMethod()
        {
            // The += keeps any handlers already attached, so each further call of InitMethod
            // attaches GER_widenImportDateRange once more.
            Dynamics.AX.Application.ExchangeRateImportOperation.importPreHandler += new XppPrePostDelegate(Dynamics.AX.Application.GER_Provider.GER_widenImportDateRange);
        }

        [DebuggerHidden, DebuggerStepThrough]
        public static void InitMethod1()
        {
        }
    }
}
