/*
 * Two source roles with fixed integer values.
 */
namespace Dynamics.AX.Application
{
    #region Using directives
    #endregion

    public enum GER_CurrencySourceRole
    {
        /// <summary>
        /// Zero is the default, so unset roles read as TargetOverride.
        /// </summary>
        TargetOverride, // 0
        BaseSource, // 1
    }
}
