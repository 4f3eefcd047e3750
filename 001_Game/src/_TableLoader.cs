namespace Game
{
    /// <summary>
    /// A table as TableBaseMgr loads it: Read the file, Check it, and later Init it once every
    /// table of the same load has been read.
    /// </summary>
    public abstract class _TableLoader
    {
        public abstract bool Read(string path, bool replaceEnter);

        public virtual void Check(CheckInfo info)
        {
        }

        public virtual void Init(TableInitType type)
        {
        }
    }
}
