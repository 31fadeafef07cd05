/*
 * Divides the input by one ImageSerializer value, multiplies by another, then rounds to the given
 * number of decimals.
 */
using System;

namespace MELDERIA.TubePipe.Utils
{
    public class CalculatorUtilities
    {
        public static double InDegrees(double radians, int decimals) =>
            Math.Round(radians / ImageSerializer.GetDouble(180) * ImageSerializer.GetDouble(188), decimals);
    }
}
