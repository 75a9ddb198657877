/*
 * Turns a RememberStatus into the Chinese label shown in bound views; ConvertBack throws, so
 * bindings using it must be one-way.
 */
using System;
using System.Windows.Data;
using EbbinghausWord.Entities;

namespace EbbinghausWord.BLL
{
    public class RememberStatusConvertor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            RememberStatus status = (RememberStatus)value;
            // Any value besides NotRemember or Remembering, including an undefined integer, falls
            // to default and shows as remembered.
            switch (status)
            {
                case RememberStatus.NotRemember:
                    return "（无）";
                case RememberStatus.Remembering:
                    return "记忆中...";
                default:
                    return "已记住";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
