/*
 * Converts an integer to enum type T, returning the caller's default and logging an error if the
 * conversion throws.
 */
using System;

namespace Game
{
    public class EnumTypeConvert
    {
        public static T ConvertToEnum<T>(int value, T defaultValue) where T : struct
        {
            T result = defaultValue;
            try
            {
                // Numbers that match no named member still convert; a T that is not an enum throws
                // here.
                result = (T) Enum.ToObject(typeof(T), value);
            }
            catch (Exception exception)
            {
                MyLog.LogError("EnumTypeConvert ConvertToEnum error:{0},value={1}", new object[] { exception.Message, value });
            }

            return result;
        }
    }
}
