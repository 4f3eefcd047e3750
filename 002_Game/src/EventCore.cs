/*
 * Per-view event relay: View.OnEvent hands every broadcast it receives to its EventCore, and
 * whoever listens on the view subscribes here, by string name or by UIEvent.
 */
public class EventCore
{
    public event RMetaEventHandlerS onRMetaEventS;
    public event RMetaEventHandlerN onRMetaEventN;

    public void dispatchRMetaEvent(string type, object parameter)
    {
        if (onRMetaEventS != null)
            onRMetaEventS(type, parameter);
    }

    public void dispatchRMetaEvent(Game.UI.UIEvent type, object parameter)
    {
        if (onRMetaEventN != null)
            onRMetaEventN(type, parameter);
    }
}
