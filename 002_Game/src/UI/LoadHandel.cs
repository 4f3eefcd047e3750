/*
 * One-shot closer for the loading screen: the first Close clears the flag and closes LoadingUIMgr
 * if it exists, and later calls do nothing.
 */
namespace Game.UI
{
    public class LoadHandel
    {
        bool flg;
        public LoadHandel()
        {
            flg = true;
        }

        public void Close()
        {
            if (flg)
            {
                flg = false;
                if (LoadingUIMgr.singleton != null)
                {
                    LoadingUIMgr.singleton.Close();
                }
            }
        }
    }
}
