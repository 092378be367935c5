/*
 * Orders water quality from Low as 0 to High as 2, allowing integer comparison.
 */
using UnityEngine;

namespace UnityStandardAssets.Water
{
    public enum WaterQuality
    {
        High = 2,
        Medium = 1,
        Low = 0
    }
}
