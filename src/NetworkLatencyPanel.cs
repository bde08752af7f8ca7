/*
 * Draws a bar chart in which each child of this object is a column whose first child is the bar;
 * SetValue sets one bar's height and colour, and the panel hides itself at start.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class NetworkLatencyPanel : MonoBehaviour
{
    [SerializeField] private GameObject colPrefab;
    [SerializeField] private Text networkLabel;
    private readonly List<float> logList = new List<float>(40);
    private int quantity;
    private float maxHeight;
    
    void Start()
    {
        gameObject.SetActive(false);
    }

    void SetValue(int index, float value)
    {
        Transform tf = transform.GetChild(index);
        RectTransform rect = tf.GetChild(0).GetComponent<RectTransform>();
        // The height is value capped at 1 times maxHeight, so with a maxHeight of 300 a value of 2
        // gives a bar 300 tall.
        Vector2 v = new Vector2(rect.sizeDelta.x, Mathf.Min(value, 1) * maxHeight);
        var img = rect.GetComponent<Image>();
        var color = Color.white;
        // The colour tiers use the uncapped product, so a value of 2 with a maxHeight of 300 gives
        // 600, which is red.
        if (value * maxHeight <= 100)
        {
            color = Color.green;
        }
        else
        if (value * maxHeight <= 250)
        {
            color = Color.yellow;
        }
        else
        {
            color = Color.red;
        }

        // Every tier is drawn at 30 percent opacity.
        color.a = 0.3f;
        img.color = color;
        rect.sizeDelta = v;
    }
}
