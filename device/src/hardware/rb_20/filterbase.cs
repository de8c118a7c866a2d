/*
 * Runs a moving-window FIR filter: each Filter call shifts the history left, stores the new sample
 * last and returns the coefficient-weighted sum. After construction or Reset, the first len/2
 * calls return the raw input.
 */
namespace TorreNia.LanveMex.device.hardware.rb_20
{
    class FilterBase
    {
        double[] last;
        double[] coef;
        int ninp;

        public FilterBase(double[] coef_l)
        {
            coef = coef_l;
            last = new double[coef.Length];
            ninp = 0;
        }

        public void Reset()
        {
            last = new double[coef.Length];
            ninp = 0;
        }

        public double Filter(double data)
        {
            int len = coef.Length;
            double retval = 0;

            for (int i = 0; i < len - 1; i++)
            {
                last[i] = last[i + 1];
                retval += coef[i] * last[i];
            }
            last[len - 1] = data;
            retval += coef[len - 1] * data;
            // not calculatable at first
            if (ninp < len / 2)
            {
                // With five coefficients, the first two outputs are the raw samples.
                retval = data;
                ninp++;
            }
            return retval;
        }
    }
}
