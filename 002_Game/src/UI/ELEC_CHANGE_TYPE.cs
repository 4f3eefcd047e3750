namespace Game.UI
{
    /// <summary>
    /// Special values of BattleData.change_police_number, which otherwise counts the times the
    /// police badge changed hands.
    /// </summary>
    public enum ELEC_CHANGE_TYPE
    {
        ELET_GOODSIDE = -1,//平票，警徽流去向
    }
}
