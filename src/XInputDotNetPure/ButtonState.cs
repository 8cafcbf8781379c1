/*
 * The two states a button can report, pressed or released.
 */
namespace XInputDotNetPure
{
    public enum ButtonState
    {
        Pressed,
        Released
    }
}
