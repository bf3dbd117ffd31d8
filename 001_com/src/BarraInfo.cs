/*
 * Draws one stat bar as an empty background sprite with a filled sprite on top, clipped by a mask
 * whose width is animated when SliderPosition changes. Each step of the value adds 8.4 units of
 * fill.
 */
using System;
using com.branevia.events;
using com.branevia.gui;
using com.branevia.motion.tween;
using com.branevia.motion.tween.transition;
using com.branevia.screen;
using com.branevia.system;
using UnityEngine;
using Object = UnityEngine.Object;

class BarraInfo : GUIContainer {
    
    private GUISprite _back;
    private GUISprite _slider;
    private int _sliderPos;
    
    private bool isTweening;
    
    public BarraInfo() {
        _back = new GUISprite(RocknrollGUI.LoadTexture("barra_vazia"));
        AddChild(_back);
        
        _slider = new GUISprite(RocknrollGUI.LoadTexture("barra_cheia"));
        AddChild(_slider);
        _slider.hasMask = true;
        _slider.maskHeight = _slider.height;
        // The fill starts 8 units wide until the first SliderPosition set tweens it.
        _slider.maskWidth = 8f;
    }
    
    public override float width {
        get { return base.width;  }
        set { base.width = value; }
    }
    
    public override float height {
        get { return base.height;  }
        set { base.height = value; }
    }
    
    
    public int SliderPosition {
        get { return _sliderPos; }
        set {
            _sliderPos = value;
            // While a tween runs, new values are stored, and the bar heads for the last one when
            // that tween ends.
            if (!isTweening) {
                isTweening = true;
                
                // The tween runs linearly for 0.5 seconds, so a value of 10 gives a mask 84 wide.
                // On completion the lambda compares the value that started this tween with the
                // latest stored one, and calls the setter again only when they differ.
                ByteTween.Add<float>(_slider, "maskWidth", 8.4f * _sliderPos, .5f, 0f, LinearEase.Ease).
                    AddListener(TweenEventType.COMPLETE, te=>{ isTweening = false; if (value != _sliderPos) SliderPosition = _sliderPos; });
            }
        }
    }
    
    
    
    
}
