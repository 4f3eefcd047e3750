namespace Game
{
    /// <summary>
    /// Message ids of the methods of IClientNetObject, one per method, named after it.
    /// </summary>
    public enum GameC2SMsg : ushort
    {
        RequestCreatePlayer = 0,
        CreatePlayerResult = 1,
        Login = 2,
        ReLogin = 3,
        SysTime = 4,
        ExitGame = 5,
        ToLogin = 6,
        NotifyVersion = 7,
        ServerBusy = 8,
        DisableLogin = 9,
        GetDeviceDetail = 10,
        ReturnNeedLevel = 11,
        ReturnPrison = 12,
        VerifyCallBack = 13,
    }
}
