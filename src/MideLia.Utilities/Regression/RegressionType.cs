/*
 * Names three regression curve forms: linear, logarithmic and power.
 */
namespace MideLia.Utilities.Regression
{
    public enum RegressionType
    {
        Linear,
        Logarithmic,
        Power
    }
}
