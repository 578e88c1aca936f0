/*
 * Enumerates input filter modes: no filtering, one filter alone, or a named pair of filters.
 */
using UnityEngine;

namespace TalreVan.Filter
{
    public enum InputFilterMode
    {
        NONE,
        AVERAGE,
        LOW_PASS,
        EXPONENTIAL_SMOOTHING,
        LOW_PASS_AND_AVERAGE,
        AVERAGE_AND_LOW_PASS,
        LOW_PASS_AND_EXPONENTIAL_SMOOTHING,
        EXPONENTIAL_SMOOTHING_AND_LOW_PASS
    }
}
