/*
 * Fades a renderer's colour property toward targetColor over a set time, writing through a
 * MaterialPropertyBlock each frame. InvokeUpdateColor sets the duration and starts one fade.
 */
using System.Collections;
using UnityEngine;

public class ColorChanger : MonoBehaviour
{
    public Color targetColor;
    public float transitionTime = 4;
    public string propertyName = "_TintColor";

    private Renderer _mRenderer;
    private MaterialPropertyBlock _block;
    private Color _currentColor;

    void Start()
    {
        _block = new MaterialPropertyBlock();
        _mRenderer = GetComponent<Renderer>();
        // This is the fade's starting colour; each finished fade replaces it with the target it
        // reached.
        _currentColor = _mRenderer.material.GetColor(propertyName);
    }


    IEnumerator UpdateColor()
    {
        while (true)
        {
            float transitionRate = 0;
            while (transitionRate < 1)
            {
                // With transitionTime 4 and 0.02 s frames, the rate grows by 0.005 per frame and
                // reaches 1 after about 200 frames.
                transitionRate += Time.deltaTime / transitionTime;
                _mRenderer.GetPropertyBlock(_block);
                _block.SetColor(propertyName, Color.Lerp(_currentColor, targetColor, transitionRate));
                _mRenderer.SetPropertyBlock(_block);
                yield return null;
            }

            _currentColor = targetColor;

            break;
        }
    }

    public void InvokeUpdateColor(float duration)
    {
        transitionTime = duration;
        StartCoroutine(UpdateColor());
    }
}
