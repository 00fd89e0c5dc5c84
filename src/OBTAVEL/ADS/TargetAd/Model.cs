/*
 * Serializable record of an ad model's type, hit count and content kind.
 */
using System;

namespace OBTAVEL.ADS.TargetAd
{
    [Serializable]
    public sealed class Model
    {
        public ModelType type;
        public int hits;
        public AdContent content;
    }
}
