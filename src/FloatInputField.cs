/*
 * Presents a UI InputField as a clamped float. Reading Value parses the text and keeps the
 * previous number when parsing fails. Setting Value clamps it to the range from minValue to
 * maxValue and writes it back to the text. OnStep moves the value by stepOffset times a count, and
 * OnCheckInputValue applies the clamp to whatever was typed.
 */
using UnityEngine;
using UnityEngine.UI;

public class FloatInputField : MonoBehaviour
{
    public string textValue;
    private float currentValue;
    public InputField inputField;

    public float minValue = float.MinValue;
    public float maxValue = float.MaxValue;
    public float stepOffset = 1;

	// Use this for initialization
	void Start () {
        OnCheckInputValue();
	}

    /// <summary>
    /// Reading does not clamp; out-of-range text is returned as it is until something sets Value.
    /// </summary>
    public float Value
    {
        get
        {
            float oldValue = currentValue;

            // TryParse sets currentValue to 0 on failure, which is why oldValue is restored; text
            // such as "abc" keeps the last good value.
            if (!float.TryParse(inputField.text, out currentValue))
            {
                currentValue = oldValue;
            }

            textValue = currentValue.ToString();

            return currentValue;
        }

        set
        {
            if (value > maxValue)
            {
                value=maxValue;
            }
            if (value < minValue)
            {
                value = minValue;
            }

            currentValue = value;
            textValue = currentValue.ToString();

            inputField.text = currentValue.ToString();
        }
    }

    public void OnStep(int stepCount)
    {
       // For example, a value of 9.5 with stepOffset 1, a step count of 1 and maxValue 10 gives
       // 10.5, which is then clamped to 10.
       Value=Value+stepOffset*stepCount;
    }

    public void OnCheckInputValue()
    {
        // The getter parses the text and the setter clamps and rewrites it, so this makes typed
        // input fit the range.
        Value = Value;
    }

}
