/*
 * Throttles rendering to about 30 frames per second. Update is called once per frame and raises
 * IsHaveToUpdate for one frame whenever the s_leftTime countdown reaches zero, then restarts the
 * countdown.
 */
using UnityEngine;

public class RenderTimer 
{
    public const int s_fps = 30;
    public const float s_frameTime = 1.0f / s_fps;

    public static float s_leftTime = 0.0f;

    private static bool s_isHaveToUpdate = false;
    public static bool IsHaveToUpdate { get { return s_isHaveToUpdate; } }
    public static void Update()
    {
        if( 0.0f >= s_leftTime)
        {
            s_leftTime = s_frameTime;
            s_isHaveToUpdate = true;
        }
        else
        {
            s_isHaveToUpdate = false;
            s_leftTime -= Time.deltaTime;
        }
    }
}
