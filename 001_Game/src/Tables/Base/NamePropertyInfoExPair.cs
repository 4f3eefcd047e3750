using System;
using System.Reflection;
using SysUtils;
using Net;

namespace Game.Tables.Base
{
    public struct NamePropertyInfoExPair
    {
        public PropertyInfo mInfo;
        public String mName;
    }
}
