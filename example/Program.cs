using System;
using System.Globalization;
using AtmosCalculator;

namespace Example
{
    public static class Program
    {
        /// <summary>
        /// Prints, for each altitude in meters, its pressure (Pa), temperature (K), speed of sound (m/s),
        /// density (kg/m³) and dynamic viscosity (kg/(m·s)).
        /// </summary>
        public static void Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("usage: example ALTITUDE_IN_METERS...");
                return;
            }
            foreach (string arg in args)
            {
                double alt = double.Parse(arg, CultureInfo.InvariantCulture);
                double pre, tem, snd, den, miu;
                StandardAtmospericMethods.Clatm(alt, out pre, out tem, out snd, out den, out miu);
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} {3} {4} {5}", alt, pre, tem, snd, den, miu));
            }
        }
    }
}
