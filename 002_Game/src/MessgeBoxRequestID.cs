/*
 * Message box ids (rows of the Msgbox table) that code refers to by name.
 */
namespace Game
{
    public enum MessgeBoxRequestID
    {
        TEAM_INVITE = 50,
        TEAM_INVITE_OK = 51,
    }
}
