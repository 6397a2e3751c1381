// Stand-in for Voxus.Random: draws from a normal distribution (Box-Muller) with a seedable generator.
using System;

namespace Voxus.Random
{
    /// <summary>
    /// Each value comes from two uniform draws, is scaled by the standard deviation and is shifted
    /// by the mean.
    /// </summary>
    public class RandomGaussian
    {
        readonly float mean, standardDeviation;
        System.Random random = new System.Random();

        public RandomGaussian(float mean, float standardDeviation)
        {
            this.mean = mean;
            this.standardDeviation = standardDeviation;
        }

        public void SetSeed(float seed) => random = new System.Random(BitConverter.SingleToInt32Bits(seed));

        public float Get()
        {
            double u1 = 1.0 - random.NextDouble(), u2 = random.NextDouble();
            double normal = Math.Sqrt(-2.0 * Math.Log(u1)) * Math.Cos(2.0 * Math.PI * u2);
            return (float)(mean + standardDeviation * normal);
        }
    }
}
