/*
 * Keeps one MainLogic reachable through a static field and lends byte-array pools that are built
 * only when first read. Each pool is created with pool_max_count, which the constructor fixes, and
 * is then reused on every later read.
 */
namespace Game
{
	public class MainLogic : ThreadLogic, ISingleton
	{
		public static MainLogic s_singleton;
		/// <summary>
		/// Each new instance replaces s_singleton, so the last one constructed wins; the default
		/// argument of 10000 overwrites the field initializer of 100000, which runs first.
		/// </summary>
		public MainLogic(int _pool_max_count = 10000)
		{
			s_singleton = this;
			pool_max_count = _pool_max_count;
		}
		/// <summary>
		/// After this, singleton returns null until another MainLogic is constructed.
		/// </summary>
		public void ClearSingleton()
		{
			s_singleton = null;
		}
		public static MainLogic singleton{get{ return s_singleton; }}


        #region pool

		//取内存池用的最大数量
        int pool_max_count = 100000;

        IArrayPool<byte> _pool_test;
        public IArrayPool<byte> pool_test
        {
            get
            {
                if (_pool_test == null)
                {
                    // Built with 5 as the first argument, unlike the other pools, whose first
                    // argument matches the byte size in their names, such as 2048 for pool_2K.
                    _pool_test = new ArrayPool<byte>(5, pool_max_count);
                }
                return _pool_test;
            }

        }


        IArrayPool<byte> _pool_2K;
        public IArrayPool<byte> pool_2K
        {
            get
            {
                if (_pool_2K == null)
                {
                    _pool_2K = new ArrayPool<byte>(2048, pool_max_count);
                }
                return _pool_2K;
            }

        }

        IArrayPool<byte> _pool_4K;
        public IArrayPool<byte> pool_4K
        {
            get
            {
                if (_pool_4K == null)
                {
                    _pool_4K = new ArrayPool<byte>(4096, pool_max_count);
                }
                return _pool_4K;
            }

        }


        IArrayPool<byte> _pool_8K;
        public IArrayPool<byte> pool_8K
        {
            get
            {
                if (_pool_8K == null)
                {
                    _pool_8K = new ArrayPool<byte>(8192, pool_max_count);
                }
                return _pool_8K;
            }

        }


        IArrayPool<byte> _pool_16K;
        public IArrayPool<byte> pool_16K
        {
            get
            {
                if (_pool_16K == null)
                {
                    _pool_16K = new ArrayPool<byte>(16384, pool_max_count);
                }
                return _pool_16K;
            }

        }

        #endregion


        public Game.Messages.TransformContext transformContext = new Game.Messages.TransformContext();

    }

}
