/*
 * Playback direction, with forward as 0 and backward as 1.
 */
namespace Push.Animation
{
    public enum PlayMode
    {
        FORWARD = 0,
        BACKWARD = 1,
    }
}
