namespace Dynamics.AX.Application
{
    /// <summary>
    /// Provides information about the currency exchange rates.
    /// </summary>
    public enum GER_CurrencyLevelSourceMode
    {
        /// <summary>
        /// This exchange rate level is not a source.
        /// </summary>
        No = 1,

        /// <summary>
        /// This exchange rate level is a source for the next exchange rate level.
        /// </summary>
        Yes = 2
    }
}
