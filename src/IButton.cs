/// <summary>
/// Contract for menu buttons: Press runs the button's action, and the other two switch it between
/// active and not active.
/// </summary>
public interface IButton
{
    void Press();

    void SetToActive();

    void SetToNotActive();
}
