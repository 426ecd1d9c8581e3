/*
 * Numeric and yes/no settings keep a stored Value next to a default and, for numbers, a valid
 * range; these are fixed at construction and marked XmlIgnore, so only Value round-trips through
 * XML and the rest comes from whichever constructor built the object. Implicit conversions let a
 * setting stand where an int, double or bool is expected, and converting a null setting throws
 * NullReferenceException.
 */
using System;
using System.Xml.Serialization;

namespace BRASATEC.Desktop.Application.Abstractions
{
    /// <summary>Default value and valid range of a numeric setting.</summary>
    public class SettingDefaults<T>
    {
        public SettingDefaults(T value, T min, T max)
        {
            Value = value;
            Min = min;
            Max = max;
        }

        public T Value { get; }
        public T Min { get; }
        public T Max { get; }
    }

    /// <summary>A numeric setting with a default and a valid range; only Value is stored in XML.</summary>
    public abstract class RangeSetting<T> where T : IComparable<T>
    {
        protected RangeSetting(T defaultValue, T min, T max)
        {
            Defaults = new SettingDefaults<T>(defaultValue, min, max);
            Value = defaultValue;
        }

        /// <summary>
        /// Value is not clamped: IntegerSetting(5, 1, 10) accepts Value = 12, which stays 12 and
        /// makes IsValid false.
        /// </summary>
        public T Value { get; set; }

        [XmlIgnore] public SettingDefaults<T> Defaults { get; }
        [XmlIgnore] public T Default => Defaults.Value;
        [XmlIgnore] public T Min => Defaults.Min;
        [XmlIgnore] public T Max => Defaults.Max;

        /// <summary>True when Min &lt;= Value &lt;= Max.</summary>
        [XmlIgnore] public bool IsValid => Value.CompareTo(Min) >= 0 && Value.CompareTo(Max) <= 0;

        public override string ToString() => Value.ToString();
    }

    public class IntegerSetting : RangeSetting<int>
    {
        /// <summary>
        /// Default 0 over the whole int range, so every value counts as valid.
        /// </summary>
        public IntegerSetting() : this(0, int.MinValue, int.MaxValue) { }

        public IntegerSetting(int defaultValue, int min, int max) : base(defaultValue, min, max) { }

        public static implicit operator int(IntegerSetting setting) => setting.Value;
    }

    public class DoubleSetting : RangeSetting<double>
    {
        /// <summary>
        /// Even over the full range a NaN Value is invalid, because double.CompareTo puts NaN below
        /// every other double.
        /// </summary>
        public DoubleSetting() : this(0.0, double.MinValue, double.MaxValue) { }

        public DoubleSetting(double defaultValue, double min, double max) : base(defaultValue, min, max) { }

        public static implicit operator double(DoubleSetting setting) => setting.Value;
    }

    /// <summary>A yes/no setting with a default; only Value is stored in XML.</summary>
    public class BooleanSetting
    {
        /// <summary>
        /// Default is false here and, having no setter, cannot be changed afterwards.
        /// </summary>
        public BooleanSetting() { }

        public BooleanSetting(bool defaultValue)
        {
            Default = defaultValue;
            Value = defaultValue;
        }

        public bool Value { get; set; }

        [XmlIgnore] public bool Default { get; }

        public static implicit operator bool(BooleanSetting setting) => setting.Value;

        public override string ToString() => Value.ToString();
    }
}
