namespace EumValue
{
    /// <summary>
    /// AnchorInfo.state: what an anchor is doing now.
    /// </summary>
    public enum AnchorState
    {
        Idle = 0,//空闲，可进入房间
        Playing = 1,//游戏中
        Punishing = 2,//惩罚中
        Punished = 3,//已惩罚
    }
}
