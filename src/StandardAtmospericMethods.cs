using System;
using System.Linq;
using System.Windows.Forms;

namespace AtmosCalculator
{
    public static class StandardAtmospericMethods
    {
        /// <summary>
        /// Clcl Tmp : 本函数根据给定的高度（单位:米），计算该高度下的 
        /// （瞬时）温度，低于或等于 11000米对应的温度。
        /// </summary>
        /// <param name="hgm">(input) altitude in meters </param>
        /// <param name="tem">(output) temperature in kelvin corresponding to altitude hgm </param>
        public static void Cltmp(double hgm, out double tem)
        {
            
            // Geometric altitude is converted to geopotential with h*r/(r+h). For example, 11000 m
            // geometric gives about 10981 m geopotential. The temperature ignores dTempISA.
            double r = 6356.766E3;

            //  [m] Earth’s radius
            double csa1 = 288.15;

            //  [K] Standard Sea Level temperature
            double csa3 = 216.65;
            double csa5 = -0.0065;

            //  [K/m] Gradient in troposphere
            double csa6 = 0.001;

            //  [K/m] Gradient in upper stratosphere
            double hgp = hgm * r / (r + hgm);

            //  convert to geopotential altitude

            if (hgp <= 11000.0)
            {

                //  if below 11km
                tem = csa1 + csa5 * hgp;
            }
            else if (hgp <= 20000.0)
            {
                //  if between 11 and 20 km
                tem = csa3;
            }
            else
            {
                //  if above 20 km
                tem = csa3 + csa6 * (hgp - 20.0E3);
            }
        }

        /// <summary>
        /// Clcl Atm : 本函数根据给定的高度（单位:米），通过调用函 
        /// 数 Hgp2Pre 计算该高度下的大气压力(单位:帕斯卡)，
        /// 通过调用函数 Pre2Hgp 求得位势高度并计算该高度下的大气温度
        /// (单位:绝对温标 K) ，然后根据大气压力和 
        /// 大气温度计算该高度下的气密度(单位:千克/立方米)，
        /// 声速(米/秒)并根据苏兹朗公式计算该高度下的大气动力粘度(单位:公斤/米·秒)。
        /// </summary>
        /// <param name="alt">(input) altitude in meters </param>
        /// <param name="pre">(output) static pressure in pascal </param>
        /// <param name="tem">(output) temperature in kelvin </param>
        /// <param name="snd">(output) speed of sound </param>
        /// <param name="den">(output) air density </param>
        /// <param name="miu">(output) dynamic viscosity of air </param>
        public static void Clatm(double alt, out double pre, out double tem, out double snd, out double den, out double miu)
        {
            double gasr = 287.0530720470647;

            //  [J/kgK]    gas defined, gas associated with standard atmosphere
            double csa1 = 288.15;

            //  [K] T
            double csa3 = 216.65;

            //  [K] T
            double mu0 = 1.458e-6;

            double tsu = 110.4;

            //  [K] Sutherland constant
            double csa5 = -0.0065;
            double csa6 = 0.001;
            //  the specific heat ratio of air [-]
            double gam = 1.4;

            // Pressure is computed with no temperature offset but with the global pressure offset.
            // The altitude is then recovered with the temperature offset, which keeps the layer
            // boundaries consistent with the shifted atmosphere.
            Hgp2Pre(alt, out pre, 0.0, dPresISA);

            //  the static pressure

            //get geopotential altitude corresponding to pre
            double hgp;
            // The geopotential altitude that matches this pressure under dTempISA picks the layer
            // and lapse rate for the temperature below. For example, with both offsets at 0 and
            // alt = 5000, hgp is 5000 and the temperature is 288.15 - 32.5 = 255.65 K.
            Pre2Hgp(pre, out hgp, dTempISA, dPresISA);
            if (hgp <= 11000.0)
            {
                tem = csa1 + csa5 * hgp + dTempISA;
            }
            else
            {
                if (hgp <= 20000.0)
                {
                    tem = csa3 + dTempISA;
                }
                else
                {
                    tem = csa3 + csa6 * (hgp - 20000.0) + dTempISA;
                }
            }
            // Ideal gas law ρ = p/(RT). Example at sea level standard: 101325/(287.053*288.15) ≈
            // 1.225 kg/m³.
            den = pre / (gasr * tem);

            //  the density of air at the given location
            snd = Math.Sqrt(gam * gasr * tem);

            //  speed of sound
            miu = mu0 * Math.Pow(tem, 1.5) / (tem + tsu);

            //  the dynamic viscosity
        }

        /// <summary>
        /// Clcl Vc2Am : 给定高度 H 和校正空速 Vc(单位:米/秒)，
        /// 本函数计算马赫数 M。
        /// </summary>
        /// <param name="alt">(input) altitude in meters </param>
        /// <param name="vc">(input) calibrated airspeeds</param>
        /// <param name="am">mach number corresponding to given calibrated airspeed</param>
        public static void Vc2am(double alt, double vc, out double am)
        {
            double gasr;
            double tem;
            double p0;
            double ga1;
            double a0;
            double k;
            double pre;
            double den;
            double dum;
            double snd;
            double miu;
            double dm0;
            double mm1;
            double mm0;


            //  [J/kgK]gas defined, gas associated with standard atmosphere
            gasr = 287.0530720470647;


            //  [K] T
            tem = 288.15;


            //  [Pa] standard sea-level pressure
            p0 = 101325.0;


            //  ratio of specific heats [-]
            ga1 = 1.4;


            //  [m/s] speed of sound at sea level,based on constant values
            a0 = Math.Sqrt(ga1 * gasr * tem);

            // This is the constant in the supersonic pitot formula: 1.2^3.5 * 6^2.5, about 166.92.
            // The vc branch applies it when k = vc/a0 exceeds 1.
            double dr0 = Math.Pow(1.2, 3.50) * Math.Pow(6.0, 2.50);

            // Only pressure is used. Clatm applies dPresISA and dTempISA, so static pressure
            // follows the global offsets while a0 stays at the sea-level standard value.
            Clatm(alt, out pre, out dum, out snd, out den, out miu);

            k = vc / a0;
            double k2 = k * k;
            if (k <= 1.0)
            {
                dm0 = p0 * (Math.Pow(1.0 + 0.2 * k2, 3.50) - 1.0);

                //  pascal

            }
            else
            {
                double k7 = k2 * k2 * k2 * k;
                // The Rayleigh pitot formula for supersonic calibrated speed gives the impact
                // pressure. It needs 7k² > 1, which always holds here because k > 1.
                dm0 = p0 * (dr0 * k7 / Math.Pow(7.0 * k2 - 1.0, 2.5) - 1.0);
            }
            // This turns impact pressure into the total-to-static pressure ratio at altitude
            // pressure. The 0.2857... exponent is (γ-1)/γ = 2/7, and the 5.0 factor is 2/(γ-1).
            dm0 = 1.0 + dm0 / pre;
            mm0 = Math.Pow(dm0, 0.2857142857142857) - 1.0;
            mm1 = Math.Sqrt(5.0 * mm0);
            if (mm1 > 1.0)
            {
                int iteration_count = 0;
                int test_count = 0;

                // After the first estimate exceeds Mach 1, the Rayleigh pitot relation is solved
                // by fixed-point iteration. Dividing by 1.2^3.5 * (6/7)^2.5 lets the loop use M =
                // sqrt(ratio * (1 - 1/(7M^2))^2.5), starting from the subsonic estimate.
                double dp = Math.Pow(1.2, 3.5) * Math.Pow(0.8571428571428571, 2.5);
                dm0 = dm0 / dp;
                // The loop ends only after 16 steps have each changed the Mach number by less than
                // 1e-8. These steps need not be consecutive.
                while (test_count < 16)
                {
                    double v2 = Math.Sqrt(dm0 * Math.Pow(1.0 - 1.0 / (7.0 * mm1 * mm1), 2.5));

                    double dv = (v2 - mm1);
                    mm1 = v2;
                    if (Math.Abs(dv) < 1e-8)
                    {
                        test_count++;
                    }
                    iteration_count++;
                    // If the loop runs more than 80 steps, the method returns -999 as a sentinel
                    // instead of a Mach number. Callers must check for it.
                    if (iteration_count > 80)
                    {
                        am = -999.0;
                        return;
                    }
                }
            }
            am = mm1;
        }

        /// <summary>
        /// Clcl Am2Vc : 本函数根据给定的高度（单位米）和（真实）马赫数， 
        /// 计算校正空速（单位米/秒）。
        /// </summary>
        /// <param name="alt">(input) altitude in meters</param>
        /// <param name="am">(input) mach number</param>
        /// <param name="vc">calibrated airspeed corresponding to am</param>
        public static void Am2vc(double alt, double am, out double vc)
        {
            double gasr;
            double tem;
            double ga1;
            double a0;

            //  [J/kgK]gas defined, gas associated with standard atmosphere
            gasr = 287.0530720470647;


            //  [K] T
            tem = 288.15;


            //  ratio of specific heats [-]
            ga1 = 1.4;


            //  [m/s] speed of sound at sea level,based on constant values
            a0 = Math.Sqrt(ga1 * gasr * tem);

            double dr0 = Math.Pow(1.2, 3.50) * Math.Pow(6.0, 2.50);

            double pre;
            double den;
            double dum;
            double snd;
            double miu;
            Clatm(alt, out pre, out dum, out snd, out den, out miu);

            double k, dm0, dm1, dmm, v2;
            int tst = 0;
            int iter = 0;

            k = am * am;
            if (am < 1.0)
            {
                dm0 = pre * (Math.Pow(1.0 + 0.2 * k, 3.5) - 1.0);

                //  PASCAL
            }
            else
            {
                double k7 = k * k * k * am;
                dm0 = pre * (dr0 * k7 / Math.Pow(7.0 * k - 1.0, 2.5) - 1.0);
            }
            // The impact pressure is taken at altitude pressure but referred to the fixed
            // sea-level 101325 Pa. That makes uf a calibrated Mach number, and multiplying it by
            // a0 gives CAS.
            dm1 = 1.0 + dm0 / 101325;
            double puf = Math.Pow(dm1, 0.2857142857142857);
            double uf = 5.0 * (puf - 1.0);
            uf = Math.Sqrt(uf);
            if (uf > 1)
            {
                // This is the same supersonic fixed-point solve as in Vc2am, but it works with the
                // calibrated-speed ratio relative to sea-level pressure 101325 Pa.
                double dr1 = Math.Pow(1.2, 3.5) * Math.Pow(0.8571428571428571, 2.50);
                dm1 = dm1 / dr1;
                while (tst < 16)
                {
                    v2 = Math.Sqrt(dm1 * Math.Pow(1.0 - 1.0 / (7.0 * uf * uf), 2.5));
                    dmm = v2 - uf;
                    uf = v2;
                    if (Math.Abs(dmm) < 1e-8)
                    {
                        tst++;
                    }
                    iter++;
                    if (iter > 80)
                    {
                        // On non-convergence the method returns -999 as a sentinel rather than an
                        // airspeed.
                        vc = -999.0;
                        return;
                    }
                }
            }
            vc = uf * a0;
        }

        /// <summary>
        /// Clcl Hpr2Hgp : 给定压力高度 
        /// </summary>
        /// <param name="hpr">(input) pressure altitude in meters</param>
        /// <param name="hgp">(output) geopotential altitude corresponding ro hpr</param>
        /// <param name="dsa">temperature deviation from standard atm (K)</param>
        /// <param name="dpr">pressure deviation from standard atm (Pa)</param>
        public static void Hpr2Hgp(double hpr, out double hgp, double dsa, double dpr)
        {
            double pre;

            // Pressure altitude is defined without any temperature offset, so the temperature
            // offset is applied only on the way back to geopotential altitude.
            Hgp2Pre(hpr, out pre, 0.0, dpr);
            Pre2Hgp(pre, out hgp, dsa, dpr);
        }

        /// <summary>
        /// Clcl Hgp2Hpr : 给定位势高度，本函数计算相应的压力高度 
        /// </summary>
        /// <param name="hgp">(input) geopotential altitude in meters</param>
        /// <param name="hpr">(output) pressure altitude corresponding to hgp</param>
        /// <param name="dsa">deviation from standard temperature (K</param>
        /// <param name="dpr">deviation from standard pressure (Pa)</param>
        public static void Hgp2Hpr(double hgp, out double hpr, double dsa, double dpr)
        {
            double pre;

            Hgp2Pre(hgp, out pre, dsa, dpr);
            Pre2Hgp(pre, out hpr, 0.0, dpr);
        }

        /// <summary>
        /// Clcl Hpr2Hgm : 根据给定的压力高度（单位:米），计算相应的几何高度（单位:米） 
        /// </summary>
        /// <param name="hpr">(input) pressure altitude in meters</param>
        /// <param name="hgm">(output) geometric altitude in meters corresponding to pressure height hpr</param>
        /// <param name="dsa">temperature deviation from standard atmosphere (K)</param>
        /// <param name="dpr">pressure deviation from standard atmosphere (Pa)</param>
        public static void Hpr2Hgm(double hpr, out double hgm, double dsa, double dpr)
        {
            double r;
            double hgc;
            double pre;

            //  R0, [m] earth radius
            r = 6356.766e3;

            Hgp2Pre(hpr, out pre, 0.0, dpr);
            Pre2Hgp(pre, out hgc, dsa, dpr);
            // Inverse conversion from geopotential to geometric altitude, h*r/(r-h). It is
            // undefined when hgc reaches r.
            hgm = hgc * r / (r - hgc);
        }

        /// <summary>
        /// Clcl Hgm2Hpr : 根据给定的几何高度（单位:米），计算相应的压力高度（单位:米）。
        /// </summary>
        /// <param name="hgm">(input) geometric altitude in meters</param>
        /// <param name="hpr">(output) pressure altitude in meters corresponding to hgm</param>
        /// <param name="dsa">temperature deviation from standard atmosphere (K)</param>
        /// <param name="dpr">pressure deviation from standard atmosphere (Pa)</param>
        public static void Hgm2Hpr(double hgm, out double hpr, double dsa, double dpr)
        {
            double r;

            double pre;
            double hgp;

            r = 6356.766e3;

            //  [m] earth radius
            hgp = hgm * r / (r + hgm);
            // The pressure is computed under the given temperature offset and then read back
            // with a zero temperature offset as a pressure altitude.
            Hgp2Pre(hgp, out pre, dsa, dpr);
            Pre2Hgp(pre, out hpr, 0.0, dpr);
        }

        /// <summary>
        /// CLCL Hgp2Pre : 根据给定的高度(单位为米)，本过程计算相应的压力(单位为帕斯卡)。
        /// </summary>
        /// <param name="hgp">(input) geopotential altitude in meters</param>
        /// <param name="pre">(output) pressure corresponding to hgp</param>
        /// <param name="dsa">deviation from standard temperature (K)</param>
        /// <param name="dpr">deviation from standard pressure (Pa)</param>
        public static void Hgp2Pre(double hgp, out double pre, double dsa, double dpr)
        {
            double gasr = 287.05307204706470;

            //  [J/kgK] gas constant defined for Standard atmosphere
            // parametrical constqnts of Standard atmosphere
            double csa1 = 288.15;
            double csa3 = 216.65;
            double csa5 = -0.0065;


            double csa6 = 0.001;
            double p0 = 101325;

            //   [Pa]     standard static pressure at sea level
            double csa8 = 9.80665;
            double csa9 = csa8 / gasr;
            double pbase = p0 + dpr;
            double tem = csa1 + dsa;
            // The troposphere term is clamped at 11000 m so that higher altitudes take the
            // tropopause pressure as their base. Note that tem here includes dsa, which shifts the
            // lapse profile.
            pre = pbase * Math.Pow(tem / (tem + csa5 * Math.Min(hgp, 11000.0)), csa9 / csa5);
            if (hgp > 11000.0)
            {
                tem = csa3 + dsa;
                // The isothermal layer is capped at 9000 m, which covers 11 to 20 km. The tem set
                // here is reused as the base temperature of the 20 km layer.
                pre = pre * Math.Exp(-csa9 / tem * Math.Min(hgp - 11000.0, 9000.0));
            }
            if (hgp > 20000.0)
            {
                pre = pre * Math.Pow(tem / (tem + csa6 * (hgp - 20000.0)), csa9 / csa6);
            }
        }

        /// <summary>
        /// Clcl Pre2Hgp : 给定压力，本函数计算相应的高度（米）
        /// </summary>
        /// <param name="pre">(input) static pressure in Pa</param>
        /// <param name="hgp">(output) geopotential altitude corresponding to pre</param>
        /// <param name="dsa">temperature deviation from standard atmosphere (K)</param>
        /// <param name="dpr">pressure deviation from standard atmosphere (Pa)</param>
        public static void Pre2Hgp(double pre, out double hgp, double dsa, double dpr)
        {
            double gasr = 287.05307204706470;

            //  J/KgK]    Gas const, definded for standard atmosphere
            // parametric Constants for the Standard Atmosphere
            double csa1 = 288.15;
            double csa3 = 216.65;
            double csa5 = -0.0065;


            double csa6 = 0.001;
            double p0 = 101325;

            //   [Pa]     standard static pressure at sea level
            double csa8 = 9.80665;
            double csa9 = csa8 / gasr;
            double pbase = p0 + dpr;
            double tem = csa1 + dsa;
            // This inverts the troposphere pressure formula first. If the result lies above a
            // boundary, it is recomputed from that layer's base pressure, so the three branches
            // must stay in ascending order.
            hgp = tem / csa5 * (Math.Pow(pre / pbase, -csa5 / csa9) - 1.0);
            if (hgp > 11000.0)
            {
                pbase = pbase * Math.Pow(tem / (tem + csa5 * 11000.0), csa9 / csa5);
                tem = csa3 + dsa;
                hgp = -tem / csa9 * Math.Log(pre / pbase) + 11000.0;
            }
            if (hgp > 20000.0)
            {
                // The 20 km base pressure is rebuilt with the same 9000 m isothermal drop that
                // Hgp2Pre uses, so that the two methods remain inverses of each other.
                pbase = pbase * Math.Exp(-csa9 / tem * 9000.0);
                hgp = tem / csa6 * (Math.Pow(pre / pbase, -csa6 / csa9) - 1.0) + 20000.0;
            }
        }
        /// <summary>
        /// Addition temperature deviation from standard atmosphere (K)
        /// </summary>
        public static double dTempISA = 0.0;

        /// <summary>
        /// Addition pressure deviation from standard atmosphere (Pa)
        /// </summary>
        public static double dPresISA = 0.0;
    }

    }
