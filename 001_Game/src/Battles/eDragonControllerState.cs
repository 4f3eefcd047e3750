namespace Game.Battles
{
    //飞龙状态
    public enum eDragonControllerState
    {
        FowardPressed = 0,		// When Moving Forward
        Jump = 1,		// When Flapping
    };
}
