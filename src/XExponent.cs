/*
 * Formats large numbers with suffix text chosen by power of ten. A table maps registered exponents
 * to suffix records. Exponent finds a value's decimal exponent, and GetWithValue rounds it down to
 * a multiple of three to look up a record. ValueToStringWithExponent then scales the value by that
 * record and appends its text. Values below 1, negatives included, are treated as 0 throughout.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class XExponentStringTable
{
    Dictionary<int, XExponentStringTableRecord> recordDictionary = new Dictionary<int, XExponentStringTableRecord>();

    public void Add(int exponent, string text)
    {
        XExponentStringTableRecord record = new XExponentStringTableRecord(exponent, text);

        // Dictionary.Add throws when the same exponent is added twice.
        recordDictionary.Add(record.exponent, record);
    }

    public XExponentStringTableRecord Get(int exponent)
    {
        // The indexer throws KeyNotFoundException when the exponent was never added.
        return recordDictionary[exponent];
    }

    public XExponentStringTableRecord GetWithValue(double value)
    {
        if ( value < 1 )
            value = 0;

        int exponent = Exponent(value);
        // Rounds down to a multiple of three: 12345 has exponent 4, so record 3 is used, while any
        // value under 1000 needs record 0 to be registered.
        int chosenExponent = exponent - exponent % 3;
        
        return Get(chosenExponent);
    }

    public double GetValue(float value, int exponent)
    {
        return (double)value * Math.Pow(10, exponent);
    }

    public int Exponent(double value)
    {
        if (value < 1)
            value = 0;

        // For 0, Log10 gives negative infinity, which the clamp below turns into exponent 0.
        double exponent = Math.Floor(Math.Log10(Math.Abs(value)));

        if (exponent < 0)
            exponent = 0;

        return (int)exponent;
    }

    public void ExtractComponent(double totalValue, out float value, out int exponent)
    {
        if (totalValue < 1)
            totalValue = 0;

        exponent = Exponent(totalValue);
        // Example: 12345 gives exponent 4 and value 1.2345.
        value = (float)(totalValue / Math.Pow(10, exponent));
    }

    public string ValueToStringWithExponent(double value)
    {
        if (value < 1)
            value = 0;

        XExponentStringTableRecord record = GetWithValue(value);

        double extract = value / Math.Pow(10, record.exponent);

        string valueText = null;

        if (record.exponent < 3)
        {
            // Below record 3 the raw value is printed with no decimals; f0 rounds, so 999.6 prints
            // as 1000.
            valueText = string.Format("{0:f0}", value);
        }
        else
        {
            // Truncates to two decimals. For 12345 under record 3, extract is 12.345 and
            // hundredths is 1234; 34 is not a multiple of 100, so the f2 form gives 12.34. An
            // extract of 12.0 gives 1200, and the f0 form gives 12.
            int hundredths = (int)Math.Truncate(extract * 100);
            if (hundredths % 100 != 0)
                valueText = valueText.Append(string.Format("{0:f2}", Math.Truncate(extract * 100) / 100));
            else
                valueText = valueText.Append(string.Format("{0:f0}", Math.Truncate(extract * 100) / 100));
            
            if (record.exponent > 0)
                valueText = valueText.Append(record.text);
        }

        return valueText;
    }

    public string ValueToStringWithExponent(double value, int exponent)
    {
        if (value < 1)
            value = 0;

        XExponentStringTableRecord record = Get(exponent);

        // Here value is taken as already scaled to the given exponent, so it is not divided.
        double extract = value ;

        string valueText = null;

        if (record.exponent < 3)
        {
            valueText = string.Format("{0:f0}", value);
        }
        else
        {
            int hundredths = (int)Math.Truncate(extract * 100);
            if (hundredths % 100 != 0)
                valueText = valueText.Append(string.Format("{0:f2}", Math.Truncate(extract * 100) / 100));
            else
                valueText = valueText.Append(string.Format("{0:f0}", Math.Truncate(extract * 100) / 100));

            if (record.exponent > 0)
                valueText = valueText.Append(record.text);
        }

        return valueText;
    }
}

public class XExponentStringTableRecord
{
    public XExponentStringTableRecord(int exponent, string text)
    {
        this.exponent = exponent;
        this.text = text;
    }

    public int exponent { get; private set; }
    public string text { get; private set; }

    public double GetValue(float value)
    {
        return (double)value * Math.Pow(10, exponent);
    }
}
