/*
 * Extension that returns the Unix epoch, whatever DateTime it is called on.
 */
using System;

namespace CSharp.Library.Extensions
{
    public static class DateTimeExtension
    {
        public static DateTime JsonMinValue(this DateTime dateTime)
        {
            return new DateTime(1970, 1, 1);
        }
    }
}
