/*
 * VR tracked device ids: head 0, left 1, right 2.
 */
namespace Game.VR {
    public enum eTrackedID
    {
        Head	= 0,
        Left	= 1,
        Right	= 2
    };
}
