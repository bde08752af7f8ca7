// Stands in for Standard Assets' image effects Bloom and BloomOptimized (UnityStandardAssets.ImageEffects): they draw nothing.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class Bloom : MonoBehaviour { }

    public class BloomOptimized : MonoBehaviour { }
}
