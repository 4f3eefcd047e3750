/*
 * Pairs a reflected PropertyInfo with a name string.
 */
using System;
using System.Reflection;

namespace Game.Tables.Base
{
    public struct NamePropertyInfoExPair
    {
        public PropertyInfo mInfo;
        public String mName;
    }
}
