/*
 * Login platform ids as the platform table numbers them (the same values as PlatformId).
 */
namespace Game
{
    public enum ePlatform
    {
        DE = PlatformId.DE,
        Welnodor = PlatformId.Welnodor,
        Hujiao = PlatformId.Hujiao,
        WeiChat = PlatformId.WeChat,
        QQ = PlatformId.QQ,
    }
}
