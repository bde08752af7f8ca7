/*
 * Delegate types for callbacks that take nothing or one bool, int, float, string or Transform, and
 * return nothing.
 */
using UnityEngine;

namespace Utils.Delegates.Shared
{
    public delegate void VoidDelegate();

    public delegate void BoolDelegate(bool value);

    public delegate void IntDelegate(int value);

    public delegate void FloatDelegate(float value);

    public delegate void StringDelegate(string value);

    public delegate void TransformDelegate(Transform value);
}
