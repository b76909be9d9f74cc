/*
 * Pairs a character property with a render-texture camera and loads the character model under that
 * camera the first time it is shown. SetVisible switches the camera and the actor's animation
 * together. The loaded actor is kept when hidden, so later shows reuse it instead of loading
 * again.
 */
using UnityEngine;
using SharedEngine.Tables;
using SharedEngine.UI;
using Shared.Helper;
using Shared.UnityDebug;
using SharedEngine.Game;
using Shared;

class RenderActor
{
    public string name;
    public BaseCharacterProperty characterProperty;
    public MRCharacter actor;
    public RenderTextureCamera camera;
    public ImageCompositor image;

    private bool isVisible = false;

    public bool IsVisible { get { return isVisible; } }

    public void SetVisible(bool _isVisible)
    {
        // Repeating the current state does nothing, so the camera toggle and the render happen
        // only when visibility actually changes.
        if (isVisible == _isVisible)
            return; 

        isVisible = _isVisible;
        camera.SetEnable(isVisible);

        if (isVisible)
        {
            if (null == actor)
            {
                // The generic load type follows the property's runtime type, checked as monster,
                // then cardmon. Any other type goes through the CharacterProperty overload.
                if (characterProperty is MonsterProperty)
                    actor = MRUtil.LoadCharacter<MonsterProperty>(
                        name, camera.transform, characterProperty as MonsterProperty);
                else if (characterProperty is CardmonProperty)
                    actor = MRUtil.LoadCharacter<CardmonProperty>(
                        name, camera.transform, characterProperty as CardmonProperty);
                else
                    actor = MRUtil.LoadCharacter<CharacterProperty>(
                        name, camera.transform, characterProperty as CharacterProperty);

                // The HP bar and circle are switched off once, right after loading.
                actor.SetActiveHPBar(false);
                actor.SetActiveCircle(false);
            }

            // Every show re-enables animation and resets the action state before a single Render
            // call, so the texture is drawn from the reset state.
            actor.animation.enabled = true;
            actor.ActionStateManager.ResetState();

            camera.Render();
        }
        else
        {
            // Hiding before the first show has no actor to pause.
            if (null == actor)
                return;

            actor.animation.enabled = false;
        }
    }
}
