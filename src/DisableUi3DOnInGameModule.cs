/// <summary>
/// Turns the camera from T3D.getCamera() off when a game starts and back on when it exits.
/// </summary>
public class DisableUi3DOnInGameModule : AbstractModule
{
    public override void Awake()
    {
        base.Awake();
    }

    public override void handleEvent(PEventObject thisEvent)
    {
        switch (thisEvent.m_event)
        {
            case PEvent.StartGame:
                T3D.getCamera().enabled = false;
                break;
            case PEvent.ExitGame:
                T3D.getCamera().enabled = true;
                break;
        }
    }
}
