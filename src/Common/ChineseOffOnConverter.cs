/*
 * Turns a nullable bool into the Chinese label "开" for true or "关" for false and null, for one-way
 * bindings whose target type is object, such as ToggleSwitch content.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace EbbinghausWord.Common
{
    public class ChineseOffOnConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType == null)
            {
                throw new ArgumentNullException("targetType");
            }

            // Only object targets are accepted; any other target type throws ArgumentException.
            if (targetType != typeof(object))
            {
                throw new ArgumentException("targetType");
            }

            if (value is bool? || value == null)
            {
                var boolean = (bool?)value;
                // Null and false both give "关"; only true gives "开".
                return boolean.GetValueOrDefault() && boolean.HasValue ? "开" : "关";
            }

            throw new ArgumentException("value");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // There is no backward conversion, so bindings that use this converter must stay
            // one-way.
            throw new NotImplementedException();
        }
    }
}
