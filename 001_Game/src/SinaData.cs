/*
 * Serializable record with integer ret, start and end fields and string fields for country,
 * province, city, district, isp, type and desc.
 */
using System;
using System.Security;

namespace Game
{
    [Serializable]
    public class SinaData
    {
        public int      ret;
        public int      start;
        public int      end;
        public string country;
        public string province;
        public string city;
        public string district;
        public string isp;
        public string type;
        public string desc;
    }
}
