/*
 * Button whose background holds enabled, over and press layers and switches between them by
 * tweening each layer's alpha by name. Every state change first stores the state in ButtonBase,
 * then starts three tweens that take one layer to 1 and the others to 0. ENABLED and OUT show the
 * enabled layer, UP and OVER the over layer, DOWN the press layer. Width and height go straight to
 * the background, skipping ButtonBase's Resize.
 */
using com.branevia.gui;
using com.branevia.motion.tween;
using com.branevia.motion.tween.transition;
using UnityEngine;

public class ButtonSimple : ButtonBase
{
    private float _changeDuration;
    private TransitionHandler _transition;

    public ButtonSimple(Texture2D p_texture_enabled, Texture2D p_texture_over, Texture2D p_texture_down, RectGuide p_rect_guide = default(RectGuide))
    : base(new ButtonSimpleBackground(p_texture_enabled, p_texture_over, p_texture_down, p_rect_guide))
    {
        state = ComponentState.ENABLED;
        
        // Defaults are half a second per fade with a cubic ease-out; both can be changed through
        // the public properties.
        _changeDuration = 0.5f;
        _transition = CubicEase.Out;

        // Writing the alphas directly fixes the starting look on the enabled layer without waiting
        // for a tween.
        _asset._enabled.alpha = 1f;
        _asset._over.alpha = 0f;
        _asset._press.alpha = 0f;
    }

    public override float width { get { return _asset.width; } set { _asset.width = value; } }

    public override float height { get { return _asset.height; } set { _asset.height = value; } }

    public float changeDuration { get { return _changeDuration; } set { _changeDuration = value; } }

    public TransitionHandler transition { get { return _transition; } set { _transition = value; } }

    #region "state:enum(ComponentState)"
    /// <summary>
    /// [override]
    /// </summary>
    public override ComponentState state
    {
        get { return base.state; }

        set
        {
            base.state = value;

            switch (base.state)
            {
                case ComponentState.ENABLED:
                    ByteTween.Add(_asset._enabled, "alpha", 1f, _changeDuration, 0f, _transition);
                    ByteTween.Add(_asset._over, "alpha", 0f, _changeDuration, 0f, _transition);
                    ByteTween.Add(_asset._press, "alpha", 0f, _changeDuration, 0f, _transition);
                    break;
                // Pressing shows only the press layer; the following CLICK event maps to UP, which
                // brings in the over layer.
                case ComponentState.DOWN:
                    ByteTween.Add(_asset._enabled, "alpha", 0f, _changeDuration, 0f, _transition);
                    ByteTween.Add(_asset._over, "alpha", 0f, _changeDuration, 0f, _transition);
                    ByteTween.Add(_asset._press, "alpha", 1f, _changeDuration, 0f, _transition);
                    break;
                case ComponentState.UP:
                    ByteTween.Add(_asset._enabled, "alpha", 0f, _changeDuration, 0f, _transition);
                    ByteTween.Add(_asset._over, "alpha", 1f, _changeDuration, 0f, _transition);
                    ByteTween.Add(_asset._press, "alpha", 0f, _changeDuration, 0f, _transition);
                    break;
                case ComponentState.OUT:
                    ByteTween.Add(_asset._enabled, "alpha", 1f, _changeDuration, 0f, _transition);
                    ByteTween.Add(_asset._over, "alpha", 0f, _changeDuration, 0f, CubicEase.Out);
                    ByteTween.Add(_asset._press, "alpha", 0f, _changeDuration, 0f, _transition);
                    break;
					case ComponentState.OVER:
                    ByteTween.Add(_asset._enabled, "alpha", 0f, 1.2F, 0f, _transition);
                    ByteTween.Add(_asset._over, "alpha", 1f, _changeDuration, 0f, _transition);
                    ByteTween.Add(_asset._press, "alpha", 0f, _changeDuration, 0f, _transition);
                    break;
            }
        }
    }
    #endregion //state:enum(ComponentState)

    /// <summary>
    /// Hides ButtonBase's field with a typed view. The cast holds while the base _asset is still
    /// the ButtonSimpleBackground passed by the constructor.
    /// </summary>
    new public ButtonSimpleBackground _asset
    {
        get { return (ButtonSimpleBackground)base._asset; }
    }
}
