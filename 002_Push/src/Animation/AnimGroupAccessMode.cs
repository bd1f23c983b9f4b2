/*
 * Names the two ways a group of animations can be accessed.
 */
namespace Push.Animation
{
    public enum AnimGroupAccessMode
    {
        SEQUENTIALLY, RANDOM
    };
}
