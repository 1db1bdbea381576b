/*
 * Turns floats into short display strings. Every public formatting overload forwards to
 * GetAbbreviatedNum, which returns fixed words for infinity and NaN. Otherwise it picks a K, M or
 * B suffix by comparing the value with powers of ten shifted by numOfDigitsBeforeSwitch. A small
 * helper also strips spaces from a string.
 */
using UnityEngine;
using System.Linq;
/// <summary>
/// Note that some old methods exist purely for compatability with older scripts in other projects.
/// </summary>
public static class CustomFormatter
{
	public static string getFormattedFloat(float num)
	{
		return GetAbbreviatedNum (num);
	}
	
	public static string getFormattedFloat(float num, int symbolsAfterPoint)
	{
		// Passing 0 digits here means abbreviation starts at 1000, while the decimal count still
		// applies.
		return GetAbbreviatedNum (num, numOfDigitsBeforeSwitch: 0, symbolsAfterPoint: symbolsAfterPoint);
	}
	
	public static string getFormattedFloatWithMinimumDigits(float num, int numOfDigitsBeforeSwitch)
	{
		return GetAbbreviatedNum (num, numOfDigitsBeforeSwitch);
	}
	
	public static string getFormattedFloatWithMinimumDigits(float num, int numOfDigitsBeforeSwitch, int symbolsAfterPoint)
	{
		return GetAbbreviatedNum (num, numOfDigitsBeforeSwitch, symbolsAfterPoint);
	}

    /// <summary>
    /// The thresholds are 10^(d+3), 10^(d+6), 10^(d+9) and 10^(d+12), where d is
    /// numOfDigitsBeforeSwitch. With d = 1 and no decimals, 9999 prints "9999" and 12345 prints
    /// "12K". Negative values never reach a threshold, so they print unabbreviated.
    /// </summary>
    public static string GetAbbreviatedNum(float num, int numOfDigitsBeforeSwitch = 0, int symbolsAfterPoint = 0)
    {
		if (float.IsInfinity(num)) {
			return "Infinity";
		}
		if (float.IsNaN(num)) {
			return "NaN";
		}

        if (num >= Mathf.Pow(10, numOfDigitsBeforeSwitch + 12))
        {
            // Values this large are divided by a billion and formatted again, so the suffixes
            // stack. For 2e15 with d = 0, the recursion gets 2e6, which prints "2M", and the
            // result is "2MB".
            return GetAbbreviatedNum(num / 1000000000f, numOfDigitsBeforeSwitch, symbolsAfterPoint) + "B";
        }
        else if (num >= Mathf.Pow(10, numOfDigitsBeforeSwitch + 9))
        {
            return (num / 1000000000f).ToString("F" + symbolsAfterPoint.ToString()) + "B";
        }
        else if (num >= Mathf.Pow(10, numOfDigitsBeforeSwitch + 6))
        {
            return (num / 1000000f).ToString("F" + symbolsAfterPoint.ToString()) + "M";
        }
        else if (num >= Mathf.Pow(10, numOfDigitsBeforeSwitch + 3))
        {
            return (num / 1000f).ToString("F" + symbolsAfterPoint.ToString()) + "K";
        }
        else
        {
            return num.ToString("F" + symbolsAfterPoint.ToString());
        }
    }
	
	
	
	private static string StringReverse(string text)
	{
		return new string(text.ToCharArray().Reverse().ToArray());
	}
	
	public static string getNoSpaceString(string txt)
	{
		return txt.Replace(" ", string.Empty);
	}
}
