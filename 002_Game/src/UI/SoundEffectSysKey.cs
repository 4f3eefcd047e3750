namespace Game.UI
{
    /// <summary>
    /// Sound ids (AudioManager.PlayAudio) of the matching screen.
    /// </summary>
    public enum SoundEffectSysKey
    {
        ENTER_COUNTDOWN = 82,//倒计时
        MATCH_SUCESS = 83,//匹配成功
    }
}
