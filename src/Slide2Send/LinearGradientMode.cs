/*
 * Names the two gradient directions: horizontal and vertical.
 */
namespace Slide2Send
{
    public enum LinearGradientMode
    {
        Horizontal,Vertical
    }
}
