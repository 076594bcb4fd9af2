/*
 * Yes/no enum numbered from 1, so a default zero value matches neither member.
 */
namespace Dynamics.AX.Application
{
    using System.Security;
    
    #pragma warning disable 1591

    public enum GER_LatestAvailableRate
    {
        No = 1 ,

        Yes = 2 ,
    }
}
