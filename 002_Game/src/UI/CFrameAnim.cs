namespace Game.UI
{
    /// <summary>
    /// Holds the paths of the next frame animation: BattleMainUI sets them before it makes a
    /// "UI/UIFaceItem", and that item's FrameAnim reads them when it starts.
    /// </summary>
    public class CFrameAnim : CSingleton<CFrameAnim>
    {
        /// <summary>
        /// Resources folder of the frames, loaded as animPath/0, animPath/1, ... until one is missing.
        /// </summary>
        public string animPath;

        /// <summary>
        /// Sprite shown before the frames play.
        /// </summary>
        public string spritePath;
    }
}
