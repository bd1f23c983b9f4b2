/*
 * Declares a class whose only member is an empty public constructor.
 */
namespace Push.Inputs
{
    public class WiiUJoystickToProController
    {
        public WiiUJoystickToProController()
        {
        }
    }
}
