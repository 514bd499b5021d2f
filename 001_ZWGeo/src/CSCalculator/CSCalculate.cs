using System;

namespace CSCalculator
{
    public static class CSCalculate
    {
        /// <summary>
        /// Gives the point in the target system.
        /// </summary>
        public static CSPoint To(CSPoint point, CSSystem target)
        {
            throw new NotImplementedException("[cscalc] CSCalculate.To");
        }
    }
}
