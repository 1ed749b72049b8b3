/*
 * Shows an integer as text and animates changes to it. The stored Number jumps straight to its
 * target, while a coroutine steps the displayed text toward it over about twenty frames.
 * Formatting uses the format and provider set by SetFormat.
 */
using System.Collections;
using System.Globalization;
using UnityEngine;

[AddComponentMenu("K HUD/KCounterText")]
public class KCounterText : KText
{
	private int _number;
	private NumberFormatInfo _provider;
	private string _format = "0";
		
	public int Number
	{
		get
		{
			return _number;
		}

        set
        {
            _number = value;
            // A null provider formats with the current culture.
            Text = value.ToString(_format, _provider);
        }
	}

    public void SetFormat(string format, NumberFormatInfo provider)
    {
        _format = format;
        _provider = provider;
    }

    public void SetFormat(string format)
    {
        _format = format;
    }

	enum UpdateMode
	{
		Replace,
		Increase
	}

	public void UpdateCounter(int newValue)
	{
		StartCoroutine(UpdateCounterCool(newValue, UpdateMode.Replace));
	}

	public void IncreaseCounterBy(int value)
	{
		StartCoroutine(UpdateCounterCool(value, UpdateMode.Increase));
	}


    public void IncreaseCounterBy(int value, string format)
    {
        _format = format;
        IncreaseCounterBy(value);
    }

	IEnumerator UpdateCounterCool(int value, UpdateMode mode)
	{
		float progress = 0;
		int startingValue = Number;
		int finalValue;
		if (mode == UpdateMode.Increase)
		{
			finalValue = startingValue + value;
		}
		else
		{
			finalValue = value;
		}
		// Number holds the target at once, so a call made mid-animation starts from it. For
		// example, 10 increased by 20 stores 30, and the first frame shows Lerp(10, 30, 0.05) =
		// 11.
		Number = finalValue;
		while (progress <= 1)
		{
			progress += 0.05f;
			
			float res = Mathf.Lerp(startingValue, finalValue, progress);
			
			Text = (res<0) ? "0" : res.ToString(_format, _provider);
			
			yield return null;
		}
	}
}
