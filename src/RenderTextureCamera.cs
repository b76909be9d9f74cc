/*
 * Camera wrapper for a render texture: renders only on RenderTimer frames, can be toggled or
 * forced, and destroys its texture.
 */
using UnityEngine;

public class RenderTextureCamera : MonoBehaviour 
{
    public void OnDestroy()
    {
        Destroy(camera.targetTexture);
    }

	public void SetEnable(bool isEnable)
	{
		enabled = isEnable;
		camera.enabled = isEnable;
	}

    public void LateUpdate()
    {
        camera.enabled = RenderTimer.IsHaveToUpdate;
    }

    public void Render()
    {
        camera.Render();
    }
}
