// Stands in for DentedPixel's FPS graph component (DPUtils.DentedPixelPerformance.FPSGraphC): it draws nothing.
using UnityEngine;

namespace DPUtils
{
    public class DentedPixelPerformance
    {
        public class FPSGraphC : MonoBehaviour { }
    }
}
