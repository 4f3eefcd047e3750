using System.Collections.Generic;

namespace Game
{
    /// <summary>
    /// Named string settings, such as the params a service connection carries.
    /// </summary>
    public class ConfigHelper
    {
        private Dictionary<string, string> mParams;

        public ConfigHelper(Dictionary<string, string> _params)
        {
            mParams = _params;
        }

        /// <summary>
        /// The value of a name, or null when it is not set.
        /// </summary>
        public string this[string name]
        {
            get
            {
                string value;
                mParams.TryGetValue(name, out value);
                return value;
            }
        }
    }
}
