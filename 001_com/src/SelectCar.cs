/*
 * Runs the car selection screen, made of title and player labels, the car picker, the stats panel,
 * a 3D car view and a black fade sprite, all driven together by Show and Hide. Show locks the
 * screen, fades in from black, slides the panels in after half a second and preselects a car for
 * the current player. For the second player, the first user's car is disabled and removed from the
 * click handlers. Hide either resets everything at once or animates it out behind a fade to black.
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

class SelectCar : GUIContainer {
    
    private GUISprite _back;
    private GUISprite _title;
    private GUISprite _player1;
    private GUISprite _player2;
    
    public CarsSelection carsSelection;
    private CarInfo carInfo;
    
    private Asset3D _car3D;
    private Texture2D _fadeText;
    private GUISprite _fade;
    
    public SelectCar() {
        Init();
    }
    
    public override float width {
        get { return _back.width;  }
        set { base.width = value; }
    }
    
    public override float height {
        get { return _back.height;  }
        set { base.height = value; }
    }

    private void Init()
    {
        // _back is never added as a child here. It only serves as the reference size for centering
        // the labels and for width and height.
        _back = new GUISprite(RocknrollGUI.LoadTexture("backSelectTrack"));
        
            _title = new GUISprite(RocknrollGUI.LoadTexture("text_select_car"));
            _title.x = (_back.width - _title.width)/2f;
            _title.y = 100f;
            AddChild(_title);
            
            _player1 = new GUISprite(RocknrollGUI.LoadTexture("text_player_1"));
            AddChild(_player1);
            // Both player labels share the same centered spot at y 80, and only their alpha tweens
            // decide which one shows.
            _player1.x = (_back.width - _player1.width)/2f;
            _player1.y = 80f;
            
            _player2 = new GUISprite(RocknrollGUI.LoadTexture("text_player_2"));
            AddChild(_player2);
            _player2.x = (_back.width - _player2.width)/2f;
            _player2.y = 80f;
        
            carsSelection = new CarsSelection();
            AddChild(carsSelection);
        
            carInfo = new CarInfo();
            AddChild(carInfo);
            
            _car3D = new Asset3D(RocknrollGUI.CamCar);
            AddChild(_car3D);
        
            _fadeText = RocknrollGUI.LoadTexture("blackBackground");
            _fade = new GUISprite(_fadeText);
            // The fade sprite is added after every other child.
            AddChild(_fade);
    }
    
    public void Show(int num_players, int currentPlayer) {
        // The screen stays locked for one second, until the timer at the end of this method clears
        // the flag.
        ScreenLock.LOCKED = true;
        
        Asset3D.isPista = false;

        
        _fade.visible = true;
        _fade.alpha = 1f;

  
        visible = true;
        
        ByteTween.Add<float>(_fade, "alpha", 0f, .5f, 0f, CubicEase.In).AddListener(TweenEventType.COMPLETE, te=>_fade.visible = false);
        _car3D.Show();

        // The panels start sliding in only once the 0.5 second fade has finished.
        Timer.TimedFunction(.5f, ()=> {
            carsSelection.Show();
            carInfo.Show();
        });

        ByteTween.Add<float>(_title, "scaleY", 1f, .5f, 0f, CubicEase.Out);
        _title.alpha = 1;

        if (currentPlayer == 1)
        {
            ByteTween.Add<float>(_player1, "alpha", 1f, .5f, 0f, CubicEase.In);
            carsSelection.car1.IsActive = true;
            // Dispatching CLICK with a null event runs car1's own handler, which sets the
            // selection, the shown model and the rotation target.
            carsSelection.car1.Dispatch(GUIMouseEventType.CLICK, null);
        }
        if (currentPlayer == 2)
        {
            // For example, if the first user took car 3, car3 is disabled, car1 is clicked to
            // become the default, and listeners are rebuilt for cars 1, 2 and 4 only. The click is
            // dispatched before RemoveAllListener, so it still reaches its handler. A Car value
            // outside 1 to 4 matches no case and leaves no car preselected.
            switch (GameManager.users[0].Car)
            {
                case 1:
                    carsSelection.car1.IsDesactived = true;
                    // Car 2 becomes the default only when the first user took car 1.
                    carsSelection.car2.IsActive = true;
                    carsSelection.car2.Dispatch(GUIMouseEventType.CLICK, null);
                    carsSelection.RemoveAllListener();
                    carsSelection.AddListeners(1);
                    break;
                case 2:
                    carsSelection.car2.IsDesactived = true;
                    carsSelection.car1.IsActive = true;
                    carsSelection.car1.Dispatch(GUIMouseEventType.CLICK, null);
                    carsSelection.RemoveAllListener();
                    carsSelection.AddListeners(2);
                    break;
                case 3:
                    carsSelection.car3.IsDesactived = true;
                    carsSelection.car1.IsActive = true;
                    carsSelection.car1.Dispatch(GUIMouseEventType.CLICK, null);
                    carsSelection.RemoveAllListener();
                    carsSelection.AddListeners(3);
                    break;
                case 4:
                    carsSelection.car4.IsDesactived = true;
                    carsSelection.car1.IsActive = true;
                    carsSelection.car1.Dispatch(GUIMouseEventType.CLICK, null);
                    carsSelection.RemoveAllListener();
                    carsSelection.AddListeners(4);
                    break;
            }
            
            ByteTween.Add<float>(_player2, "alpha", 1f, .5f, 0f, CubicEase.In);
        }


        Timer.TimedFunction(1f, ()=>  ScreenLock.LOCKED = false);

    }
    
    
    public void Hide(bool isNow) {
        // isPista is set back to true on both paths, reversing the false set in Show.
        Asset3D.isPista = true;

        if (isNow) {
            visible = false;
            carsSelection.Hide(true);
            carInfo.Hide(true);
            _car3D.Hide(true);
            // Resetting the title scale and the label alphas to 0 lets the next Show tween them in
            // from nothing.
            _title.scaleY = 0;
            _player1.alpha = 0;
            _player2.alpha = 0;
        }else {
            carsSelection.Hide(false);
            carInfo.Hide(false);
            _car3D.Hide(false);
            ByteTween.Add<float>(_title, "scaleY", 0f, .5f, 0f, CubicEase.Out);
            ByteTween.Add<float>(_player1, "alpha", 0f, .5f, 0f, CubicEase.Out);
            ByteTween.Add<float>(_player2, "alpha", 0f, .5f, 0f, CubicEase.Out);


            // The animated path fades to black over 0.5 seconds, then hides the fade sprite once
            // the tween completes.
            _fade.visible = true;
            ByteTween.Add<float>(_fade, "alpha", 1f, .5f, 0f, CubicEase.Out).AddListener(TweenEventType.COMPLETE, te=> _fade.visible = false);

        }
    }
    
}
