/*
 * Builds the car picker from four ButtonComplete entries stacked on a box sprite. On a click, a
 * button makes itself the only active button, stores its car as CarsInfoManager.actualSelected,
 * records its number in CarSelected, shows only that car's model and points RotateObject.target at
 * that model. Listeners can be rebuilt with one car left out, which leaves that button with no
 * click handler. The whole panel slides in and out horizontally.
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

class CarsSelection : GUIContainer {
    
    
    private GUISprite _back;

    public ButtonComplete car1;
    public ButtonComplete car2;
    public ButtonComplete car3;
    public ButtonComplete car4;
    
    /// <summary>
    /// Values 1 to 4 match car1 to car4. It starts at 1 because Init makes car1 the active choice.
    /// </summary>
    public int CarSelected = 1;
    
    public CarsSelection() {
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
        y = 133f;

        _back = new GUISprite(RocknrollGUI.LoadTexture("box"));
        AddChild(_back);

        // The buttons must exist before listeners are attached and before car1 is marked active
        // below.
        LoadCars();
        AddListeners(-1);
        
        car1.IsActive = true;
        // The selection is set directly here, not through a click, so RotateObject.target stays
        // unset until a click handler runs.
        CarsInfoManager.actualSelected = CarsInfoManager.car1;
        
        HideUnselectedCars();


    }
    
    private void LoadCars()
    {
        // Each button takes a normal, an over and a disabled texture. The four buttons sit at x
        // 28, stepping 50 down from y 40, as children of the box.
        car1 = new ButtonComplete(RocknrollGUI.LoadTexture("car_thunder"),
           RocknrollGUI.LoadTexture("car_thunder_over"),
           RocknrollGUI.LoadTexture("car_thunder_desactive"));
        car1.x = 28f;
        car1.y = 40f;
        _back.AddChild(car1);

        
        car2 = new ButtonComplete(RocknrollGUI.LoadTexture("car_gtx_beta"),
            RocknrollGUI.LoadTexture("car_gtx_beta_over"), 
            RocknrollGUI.LoadTexture("car_gtx_beta_desactive"));
        car2.x = 28f;
        car2.y = 90f;
        _back.AddChild(car2);

        car3 = new ButtonComplete(RocknrollGUI.LoadTexture("car_flash"),
            RocknrollGUI.LoadTexture("car_flash_over"), 
            RocknrollGUI.LoadTexture("car_flash_desactive"));
        car3.x = 28f;
        car3.y = 140f;
        _back.AddChild(car3);

        car4 = new ButtonComplete(RocknrollGUI.LoadTexture("car_runner"),
            RocknrollGUI.LoadTexture("car_runner_over"), 
            RocknrollGUI.LoadTexture("car_runner_desactive"));
        car4.x = 28f;
        car4.y = 190f;
        _back.AddChild(car4);

    }
    
    
    /// <summary>
    /// Pass a car number from 1 to 4 to skip that car's click handler, or any other value such as
    /// -1 to register all four. This method only adds handlers, so call RemoveAllListener first
    /// when rebuilding.
    /// </summary>
    public void AddListeners(int notActive)
    {
        // CAR 1
        if(notActive != 1)car1.AddListener(GUIMouseEventType.CLICK, be =>
        {
            car2.IsActive = false;
            car3.IsActive = false;
            car4.IsActive = false;
            car1.IsActive = true;
            CarsInfoManager.actualSelected = CarsInfoManager.car1;
            HideUnselectedCars();
            CarSelected = 1;
            
            // rotação 
            RotateObject.target = ((GameObject)CarsInfoManager.car1._car3D).transform;

        });

       // CAR 2
        if(notActive != 2)car2.AddListener(GUIMouseEventType.CLICK, be =>
        {
            car1.IsActive = false;
            car3.IsActive = false;
            car4.IsActive = false;
            car2.IsActive = true;
             CarsInfoManager.actualSelected = CarsInfoManager.car2;
             HideUnselectedCars();
            CarSelected = 2;
            RotateObject.target = ((GameObject)CarsInfoManager.car2._car3D).transform;
        });

        // CAR 3
        if(notActive != 3)car3.AddListener(GUIMouseEventType.CLICK, be =>
        {
            car2.IsActive = false;
            car1.IsActive = false;
            car4.IsActive = false;
            car3.IsActive = true;
            CarsInfoManager.actualSelected = CarsInfoManager.car3;
            HideUnselectedCars();
            CarSelected = 3;
            RotateObject.target = ((GameObject)CarsInfoManager.car3._car3D).transform;
        });

        // CAR 4
        if(notActive != 4)car4.AddListener(GUIMouseEventType.CLICK, be =>
        {
            car2.IsActive = false;
            car3.IsActive = false;
            car1.IsActive = false;
            car4.IsActive = true;
            CarsInfoManager.actualSelected = CarsInfoManager.car4;
            HideUnselectedCars();
            CarSelected = 4;
            RotateObject.target = ((GameObject)CarsInfoManager.car4._car3D).transform;
        });
    }

    /// <summary>
    /// Clears only the CLICK listeners on the four buttons and leaves other event types in place.
    /// </summary>
    public void RemoveAllListener()
    {
        car1.RemoveAllListeners((int)GUIMouseEventType.CLICK);
        car2.RemoveAllListeners((int)GUIMouseEventType.CLICK);
        car3.RemoveAllListeners((int)GUIMouseEventType.CLICK);
        car4.RemoveAllListeners((int)GUIMouseEventType.CLICK);
    }


    /// <summary>
    /// All four models are hidden first and the selected one is shown last, so only the current car
    /// stays visible.
    /// </summary>
    public void HideUnselectedCars()
    {
       CarsInfoManager.car1.Hide();
       CarsInfoManager.car2.Hide();
       CarsInfoManager.car3.Hide();
       CarsInfoManager.car4.Hide();
       CarsInfoManager.actualSelected.Show();
    }

    public void HideAllCar()
    {
        CarsInfoManager.car1.Hide();
        CarsInfoManager.car2.Hide();
        CarsInfoManager.car3.Hide();
        CarsInfoManager.car4.Hide();
    }
    
    public void Hide(bool isNow) {    
        if (isNow) {
            visible = false;
            x = -500;
 
        }else {
            // The animated path hides every car model at once, without waiting for the 0.5 second
            // slide to x -300 to finish.
            ByteTween.Add<float>(this, "x", -300f, .5f, 0f, CubicEase.Out).AddListener(TweenEventType.COMPLETE, te=> visible = false);
            HideAllCar();
            
        }
    }
    
    public void Show() {
        visible = true;
        // Slides back to x 49 over 0.7 seconds. visible is set first so the slide can be seen.
        ByteTween.Add<float>(this, "x", 49f, .7f, 0f, CubicEase.Out);
    }
    
    
    
}
