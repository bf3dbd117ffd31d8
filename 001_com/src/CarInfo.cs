/*
 * Shows four BarraInfo bars for the car in CarsInfoManager.actualSelected, refreshes their values
 * in Update, and slides the panel in and out horizontally. Update reads actualSelected without a
 * null check, so the selection must be set before Update runs. SelectCar builds CarsSelection
 * before this panel, and CarsSelection's Init sets the selection.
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

class CarInfo : GUIContainer  {
    
    private GUISprite _back;

    private BarraInfo _velocidade;
    private BarraInfo _peso;
    private BarraInfo _drift;
    private BarraInfo _acel;
    
    public CarInfo() {
        y = 133f;

        _back = new GUISprite(RocknrollGUI.LoadTexture("back_car_info"));
        AddChild(_back);

        _velocidade = new BarraInfo();
        AddChild(_velocidade);

        _peso = new BarraInfo();
        AddChild(_peso);

        _drift = new BarraInfo();
        AddChild(_drift);

        _acel = new BarraInfo();
        AddChild(_acel);

        Positione();
    }
    
    public override float width {
        // The size comes from the background texture, while the setter still writes to the base.
        get { return _back.width;  }
        set { base.width = value; }
    }
    
    public override float height {
        get { return _back.height;  }
        set { base.height = value; }
    }
    
    /// <summary>
    /// Lays the bars out in one column at x 120, spaced about 52 units apart from y 55 down to y
    /// 210.
    /// </summary>
    private void Positione()
    {
        _velocidade.x = 120f;
        _velocidade.y = 55f;

        _peso.x = _velocidade.x;
        _peso.y = 107f;

        _drift.x = _velocidade.x;
        _drift.y = 160f;

        _acel.x = _velocidade.x;
        _acel.y = 210f;

    }
    
    protected override void Update() {
        _velocidade.SliderPosition = CarsInfoManager.actualSelected.Velocidade;
        _peso.SliderPosition = CarsInfoManager.actualSelected.Peso;
        _drift.SliderPosition = CarsInfoManager.actualSelected.Drift;
        _acel.SliderPosition = CarsInfoManager.actualSelected.Acel;
    }
    
    
    public void Hide(bool isNow) {
        if (isNow) {
            x = 1400;
            visible = false;
        }else {
            // The animated hide slides the panel to x 1100 in 0.5 seconds, and sets visible to
            // false only when the tween completes.
            ByteTween.Add<float>(this, "x", 1100f, .5f, 0f, CubicEase.Out).AddListener(TweenEventType.COMPLETE, te=>visible = false);
        }
    }
    
    public void Show() {
        visible = true;
        // Slides the panel in so the right edge of the background lands at x 850. For example, a
        // background 300 wide ends up at x 550.
        ByteTween.Add<float>(this, "x", 850 - _back.width, .7f, 0f, CubicEase.Out);
    }
    
    
    
    
}
