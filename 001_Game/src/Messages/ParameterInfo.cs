/*
 * ParameterInfo wraps a reflection parameter and exposes its type, position and raw default value.
 * ThreadSafeInt is a counter whose changes all go through Interlocked calls.
 */
using System;

namespace Game.Messages {
    /// <summary>
    /// 方法参数信息
    /// mono上面的dll不支持跨dll构造函数（视PublicSerializerLib）
    /// </summary>
    public class ParameterInfo
    {
        private System.Reflection.ParameterInfo _paramInfo;

        public ParameterInfo(System.Reflection.ParameterInfo paramInfo)
        {
            _paramInfo = paramInfo;
        }

        /// <summary>
        /// 参数类型
        /// userType需要注意版本兼容问题
        /// </summary>
        public Type parameterType
        {
            get
            {
                return _paramInfo.ParameterType;
            }
        }
        public int position
        {
            get
            {
                return _paramInfo.Position;
            }
        }
        public object defValue
        {
            get
            {
                // RawDefaultValue reads the default without loading types, and a parameter with no
                // default gives DBNull.Value.
                return _paramInfo.RawDefaultValue;
            }
        }
    }

    /// <summary>
    /// Being a struct, every copy has its own value, so callers must keep it in one field and call
    /// methods on that field, not on a copy.
    /// </summary>
    public struct ThreadSafeInt
    {
        long value;//注意不是线程安全的类型，必须使用原子操作

        public void Add(long a)
        {
            System.Threading.Interlocked.Add(ref value, a);
        }
        public void AddOne()
        {
            System.Threading.Interlocked.Increment(ref value);
        }

        public long Fatch()
        {
            // Returns the old total and sets it to zero in one step; after Add(5) and AddOne,
            // Fatch returns 6 and the next call returns 0.
            return System.Threading.Interlocked.Exchange(ref value,0);
        }
        public static ThreadSafeInt make()
        {
            ThreadSafeInt ret = new ThreadSafeInt();
            ret.value = 0;
            return ret;
        }
    }
}
