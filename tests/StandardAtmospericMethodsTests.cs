/*
 * Checks StandardAtmospericMethods against fixed expected values: temperature by layer, sea-level
 * properties, the effect of the static offsets dTempISA and dPresISA, and conversions between
 * calibrated airspeed and Mach and between pressure and altitude. Each result is compared through
 * Near with a relative tolerance. The offset test sets the static fields and resets them to zero
 * in a finally block, so later tests see zero offsets even after a failed assert.
 */
using System;
using Xunit;

namespace AtmosCalculator.Tests
{
    // dTempISA and dPresISA are static: every test stays in this one class, so none runs beside another.
    public class StandardAtmospericMethodsTests
    {
        /// <summary>
        /// The tolerance is 1e-7 of the expected magnitude, so 101325 Pa allows about 0.0101 Pa; an
        /// expected 0 would demand exact equality.
        /// </summary>
        private static void Near(double expected, double actual)
        {
            Assert.Equal(expected, actual, Math.Abs(expected) * 1e-7);
        }

        /// <summary>
        /// At 5000 the expected 255.6755 K sits slightly above 288.15 − 0.0065 × 5000 = 255.65 K.
        /// </summary>
        [Theory]
        [InlineData(5000, 255.6755432)]
        [InlineData(15000, 216.65)]
        [InlineData(30000, 226.5090836)]
        public void Cltmp_GivesTemperatureInEachLayer(double hgm, double expected)
        {
            double tem;
            StandardAtmospericMethods.Cltmp(hgm, out tem);
            Near(expected, tem);
        }

        [Fact]
        public void Clatm_GivesSeaLevelProperties()
        {
            double pre, tem, snd, den, miu;
            StandardAtmospericMethods.Clatm(0, out pre, out tem, out snd, out den, out miu);
            Near(101325, pre);
            Near(288.15, tem);
            Near(340.2941078, snd);
            Near(1.224999156, den);
            Near(1.789380278e-05, miu);
        }

        /// <summary>
        /// Unlike the Cltmp row at 30000, these values fit the altitude used directly in the layer
        /// formula: 216.65 + 0.001 × (25000 − 20000) = 221.65.
        /// </summary>
        [Theory]
        [InlineData(15000, 216.65)]
        [InlineData(25000, 221.65)]
        public void Clatm_GivesTemperatureAboveTroposphere(double alt, double expected)
        {
            double pre, tem, snd, den, miu;
            StandardAtmospericMethods.Clatm(alt, out pre, out tem, out snd, out den, out miu);
            Near(expected, tem);
        }

        [Fact]
        public void Clatm_FollowsGlobalOffsets()
        {
            // These are process-wide fields, and any other Clatm caller running now would see the
            // offsets too.
            StandardAtmospericMethods.dTempISA = 15;
            StandardAtmospericMethods.dPresISA = -1000;
            try
            {
                double pre, tem, snd, den, miu;
                StandardAtmospericMethods.Clatm(8000, out pre, out tem, out snd, out den, out miu);
                Near(35248.4686, pre);
                Near(248.4430765, tem);
                Near(315.979252, snd);
                Near(0.494255096, den);
            }
            finally
            {
                // Resetting here keeps the offsets from leaking into tests that run after this
                // one.
                StandardAtmospericMethods.dTempISA = 0;
                StandardAtmospericMethods.dPresISA = 0;
            }
        }

        /// <summary>
        /// The second row asks for Mach above 1 from calibrated airspeed.
        /// </summary>
        [Theory]
        [InlineData(10668, 128.6, 0.7411384609)]
        [InlineData(15000, 400, 3.024162817)]
        public void Vc2am_ConvertsCalibratedAirspeedToMach(double alt, double vc, double expected)
        {
            double am;
            StandardAtmospericMethods.Vc2am(alt, vc, out am);
            Near(expected, am);
        }

        /// <summary>
        /// The second row converts a Mach number above 1.
        /// </summary>
        [Theory]
        [InlineData(10668, 0.78, 136.0295926)]
        [InlineData(20000, 3, 287.98802)]
        public void Am2vc_ConvertsMachToCalibratedAirspeed(double alt, double am, double expected)
        {
            double vc;
            StandardAtmospericMethods.Am2vc(alt, am, out vc);
            Near(expected, vc);
        }

        /// <summary>
        /// Here the temperature and pressure offsets are passed as arguments rather than read from
        /// the static fields; the third row sets both at once.
        /// </summary>
        [Theory]
        [InlineData(5000, 0, 0, 54019.9121)]
        [InlineData(15000, 10, 0, 13122.14994)]
        [InlineData(25000, -5, 200, 2316.864461)]
        public void Hgp2Pre_GivesPressureInEachLayer(double hgp, double dsa, double dpr, double expected)
        {
            double pre;
            StandardAtmospericMethods.Hgp2Pre(hgp, out pre, dsa, dpr);
            Near(expected, pre);
        }

        [Theory]
        [InlineData(50000, 0, 0, 5574.437475)]
        [InlineData(10000, 10, 0, 16802.65796)]
        [InlineData(2000, -5, 200, 25934.65696)]
        public void Pre2Hgp_GivesGeopotentialAltitudeInEachLayer(double pre, double dsa, double dpr, double expected)
        {
            double hgp;
            StandardAtmospericMethods.Pre2Hgp(pre, out hgp, dsa, dpr);
            Near(expected, hgp);
        }

        /// <summary>
        /// Each call uses its own inputs, so the two results are not inverses of each other.
        /// </summary>
        [Fact]
        public void PressureAndGeopotentialAltitude_ConvertBothWays()
        {
            double hgp, hpr;
            StandardAtmospericMethods.Hpr2Hgp(9000, out hgp, 15, 0);
            StandardAtmospericMethods.Hgp2Hpr(25000, out hpr, -10, 300);
            Near(9468.505986, hgp);
            Near(26097.11598, hpr);
        }

        [Fact]
        public void PressureAndGeometricAltitude_ConvertBothWays()
        {
            double hgm, hpr;
            StandardAtmospericMethods.Hpr2Hgm(30000, out hgm, 0, -200);
            StandardAtmospericMethods.Hgm2Hpr(9000, out hpr, 15, 0);
            Near(30142.25277, hgm);
            Near(8542.581195, hpr);
        }
    }
}
