namespace Game.UI
{
    /// <summary>
    /// Special values of BattleData.change_police_number, which otherwise is the seat the police
    /// badge went to that day.
    /// </summary>
    public enum ELEC_CHANGE_TYPE
    {
        ELET_GOODSIDE = -1,//平票，警徽流去向
    }
}
