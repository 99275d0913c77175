/*
 * Shows a dispatcher round trip: one listener is added for each of two event types, one event of
 * each type is dispatched, and both listeners are removed at the end of Start.
 */
using UnityEngine;
using pumpkin.events;
using pumpkin.logging;

public class CSharpEvents : MonoBehaviour 
{
    private EventDispatcher dispatcher = new EventDispatcher();

	private void Start()
    {
        dispatcher.addEventListener(CEvent.COMPLETE, onComplete);
        dispatcher.addEventListener(MouseEvent.MOUSE_DOWN, onMouseDown);

        dispatcher.dispatchEvent(new CEvent(CEvent.COMPLETE));
        dispatcher.dispatchEvent(new MouseEvent(MouseEvent.MOUSE_DOWN));

        dispatcher.removeEventListener(CEvent.COMPLETE, onComplete);
        dispatcher.removeEventListener(MouseEvent.MOUSE_DOWN, onMouseDown);
	}

    private void onComplete( CEvent e )
    {
        Logger.instance.log(Logger.TYPE.TRACE, "onComplete() fired");
    }

    private void onMouseDown(CEvent e)
    {
        // The cast yields a MouseEvent only because MOUSE_DOWN is dispatched with one; another
        // CEvent type under this name would leave me null.
        MouseEvent me = e as MouseEvent;
        Logger.instance.log(Logger.TYPE.TRACE, "onMouseDown() fired stageX:" + me.stageX + ", stageY:" + me.stageY);
    }
}
