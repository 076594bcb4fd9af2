/*
 * Looks up the GER_GlobalExchangeRates member of the extensible ExchangeRateProvider enum by its
 * symbol name once, when the class initializes, and exposes it as a static read-only field.
 */
namespace Dynamics.AX.Application.ExtensibleEnumValues
{
    public sealed class ExchangeRateProvider_GER_GlobalExchangeRates_Values
    {
        public static readonly ExchangeRateProvider GER_GlobalExchangeRates = (ExchangeRateProvider)Microsoft.Dynamics.Ax.Xpp.PredefinedFunctions.EnumSymbol2EnumValue(@"ExchangeRateProvider", @"GER_GlobalExchangeRates");
    }
}
