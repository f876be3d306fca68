using System;
using System.Globalization;

namespace Torrimex.Navsuite.Common.UI
{
    /// <summary>
    /// Tree leaf for a number: takes digits, the decimal separator (when decimals are allowed) and a minus
    /// sign (when the minimum is negative); a typed number is brought within the limits, rounded to the
    /// decimals and written with them and the separator.
    /// </summary>
    public class NavNumericBox : NavTextBox
    {
        private readonly int _decimals;
        private readonly NumberFormatInfo _format;
        private decimal _minValue;
        private decimal _maxValue;

        /// <param name="minValue">Least value the box takes.</param>
        /// <param name="maxValue">Greatest value the box takes.</param>
        /// <param name="decimals">Number of decimals of the value.</param>
        /// <param name="decimalSeparator">The decimal separator typed and shown.</param>
        public NavNumericBox(decimal minValue, decimal maxValue, int decimals, string decimalSeparator)
        {
            _decimals = decimals;
            _format = new NumberFormatInfo { NumberDecimalSeparator = decimalSeparator, NumberGroupSeparator = "\u00a0", NegativeSign = "-" };
            SetLimits(minValue, maxValue);
        }

        /// <summary>
        /// Sets the least and greatest values the box takes (e.g. after a change of units).
        /// </summary>
        public void SetLimits(decimal minValue, decimal maxValue)
        {
            _minValue = minValue;
            _maxValue = maxValue;
        }

        protected override bool AcceptsChar(char c)
        {
            return char.IsDigit(c) || (_decimals > 0 && _format.NumberDecimalSeparator.IndexOf(c) >= 0) || (c == '-' && _minValue < 0);
        }

        protected override string Accept(string text)
        {
            decimal value;
            if (!decimal.TryParse(text.Trim(), NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, _format, out value))
            {
                return null;
            }
            value = Math.Round(value, _decimals, MidpointRounding.AwayFromZero);
            value = Math.Min(_maxValue, Math.Max(_minValue, value));
            return value.ToString("F" + _decimals, _format);
        }
    }
}
