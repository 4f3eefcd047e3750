/*
 * Two enums: whether a resource comes from Resources or an AssetBundle, and which vertical slot a
 * text item takes.
 */
namespace Game
{
    public enum ResourceType
    {
        ResourceType_Resource = 0,
        ResourceType_AssetBundle = 1,
    }

    internal enum TextItemPosType
    {
        TextItemPos_Top = 0,
        TextItemPos_Mid = 1,
        TextItemPos_Bot = 2,
    }
}
