/*
 * Button made of a background LayeredComponent and a content container centered over it. Mouse
 * press, click, over and out events become DOWN, UP, OVER and OUT states. These are stored in a
 * field of its own, since the state override does not call the BaseComponent setter. Reading width
 * or height returns the background's size; writing stores the value on the base and calls Resize
 * to refit the background around the content.
 */
using com.branevia.events;
using com.branevia.gui;
using UnityEngine;

public class ButtonBase : BaseComponent
{
    private ComponentState _state;
    
    public LayeredComponent _asset;
    protected GUIContainer _content;

    public ButtonBase(LayeredComponent p_asset)
    {
        _asset = p_asset;

        _content = new GUIContainer("Content"); 
        _content.mouseEnabled = true;

        AddChild(_asset); 
        AddChild(_content);

        texture = new Texture2D(1, 1);
        
        AddListener(GUIMouseEventType.PRESS, OnMouse);
        AddListener(GUIMouseEventType.CLICK, OnMouse);
        AddListener(GUIMouseEventType.OVER, OnMouse);
        AddListener(GUIMouseEventType.OUT, OnMouse);
    }

    public override float width
    {
        get { return _asset.width; }
        
        set 
        {
            base.width = value;
            Resize();
        }
    }

    public override float height
    {
        get { return _asset.height; }

        set 
        {
            base.height = value; 
            Resize(); 
        }
    }

    public override ComponentState state
    {
        get { return _state; }
        set { _state = value; }
    }

    #region "mouseEnabled:bool"
    
    /// <summary>
    /// [override]
    /// The mouseEnabled is always kept true.
    /// </summary>
    public override bool mouseEnabled
    {
        get { return base.mouseEnabled; }

        // Any assignment stores true, so the button keeps receiving the mouse events wired in the
        // constructor.
        set { base.mouseEnabled = true; }
    }
    #endregion //mouseEnabled:bool

    /// <summary>
    /// Zero here; subclasses override these to pad the background on each side.
    /// </summary>
    protected virtual float _marginX { get { return 0; } }

    protected virtual float _marginY { get { return 0; } }

    /// <summary>
    /// Example with content 40x20, base 30x30 and margins 5: the base becomes 40x30 and the
    /// background max(50,40)=50 by max(40,20)=40. The content then sits at left+5, top+10.
    /// </summary>
    protected override void Resize()
    {
        var rect = _content.bounding;
        
        float rect_width = rect.width;
        float rect_height = rect.height;
        
        // first, size the inner content to it's receptive margins
        base.width = Mathf.Max(rect_width, base.width);
        base.height = Mathf.Max(rect_height, base.height);

        // second, size the background to match the inner content
        _asset.width = Mathf.Max(base.width + _marginX * 2, rect_width); 
        _asset.height = Mathf.Max(base.height + _marginY * 2, rect_height);

        _content.x = _asset.left + (_asset.width - rect_width) * 0.5f;
        _content.y = _asset.top + (_asset.height - rect_height) * 0.5f;
    }

    protected virtual void OnMouse(GUIBaseEvent ev)
    {
        var type = (GUIMouseEventType)ev.type;
        
        switch (type)
        {
            case GUIMouseEventType.OVER: {state = ComponentState.OVER;} break;
            case GUIMouseEventType.OUT: {state = ComponentState.OUT;} break;
            case GUIMouseEventType.PRESS: {state = ComponentState.DOWN;} break;
            case GUIMouseEventType.CLICK: {state = ComponentState.UP;} break;
        }
    }
}
