namespace PublicSys
{
    /// <summary>
    /// Kind of a slot in a gift pack (Packs_TableItem.Item.type), naming the table its props id is
    /// read from. The values follow GameItemType: gift 1, FaceU 2, item 3, diamond 15.
    /// </summary>
    public enum GetGiftPackType
    {
        PROP = 1,//礼物 gift_table
        FACE = 2,//萌眼 _FaceU_Config
        ITEM = 3,//道具 item_table
        AVATAR = 4,//形象 _Avatar_Table
        DIAMOND = 15,//钻石
    }
}
