/*
 * A timeline object with a per-frame Update whose body is empty.
 */
namespace SharedEngine.Timeline
{
    public class TimelineObject
    {
        public void Update()
        {
        }
    }

}
