/*
 * A scrollable list panel with a background, a title, a masked container of BarraRank rows, and up
 * and down buttons. UpdateRank swaps in a new set of rows and places each one 45 units below the
 * last inside the content container. After a click, the buttons move that container vertically at
 * 130 units per second while the pointer stays on them. The movement is bounded so the list stops
 * at its first rows and near its last rows.
 */
using UnityEngine;
using com.branevia.gui;
using com.branevia.events;
using System.Collections.Generic;
class MiniRank: GUIContainer{
	private GUISprite _back;
	private GUISprite _title;
	private ButtonSimple  _down;
	private ButtonSimple _up;
	
	/// <summary>
	/// The mask clips rows to a 250 by 180 area. Scrolling works by moving _rankContent inside it.
	/// </summary>
	private GUIContainer _maskRank = new GUIContainer();
	private GUIContainer _rankContent = new GUIContainer();
	
	private List<BarraRank>_users = new List<BarraRank>();
	
	public MiniRank(Texture2D p_title){
		_back = new GUISprite(RocknrollGUI.LoadTexture("back_mini_ranking"));
		AddChild(_back);
		
		_title = new GUISprite(p_title);
		AddChild(_title);
		
		_maskRank.AddChild(_rankContent);
		AddChild(_maskRank);
		
		_maskRank.hasMask = true;
		_maskRank.maskWidth = 250;
		_maskRank.maskHeight = 180;
		_maskRank.maskOffset = new Vector2(0,00);
		
		_down = new ButtonSimple(RocknrollGUI.LoadTexture("btn_down_ranking"), RocknrollGUI.LoadTexture("btn_down_ranking_over"),RocknrollGUI.LoadTexture("btn_down_ranking_over"));
		AddChild(_down);
		
		_up = new ButtonSimple(RocknrollGUI.LoadTexture("btn_up_ranking"), RocknrollGUI.LoadTexture("btn_up_ranking_over"),RocknrollGUI.LoadTexture("btn_up_ranking_over"));
		AddChild(_up);
		
		Positione();
	}
	
	
	
	private void Positione(){
		_title.x = 24;
		_title.y = 35;
		
		
		
		_maskRank.x = 5;
		_maskRank.y = 50;
		
		_rankContent.x = 0;
		// -25 is the resting top position, and upRank stops before passing it.
		_rankContent.y = -25;
		
		_down.x = (_back.width - _down.width)/2 - 15;
		_up.x = (_back.width - _up.width)/2 + 15;
		
		_down.y = _back.height - 50;
		_up.y = _down.y;
		
		// A click arms scrolling, and scrolling then runs on each STAY event, sent each frame,
		// until the pointer leaves, when OUT removes every STAY listener. A second click before
		// that arms it once only.
		_down.AddListener(GUIMouseEventType.CLICK, delegate(GUIBaseEvent be) {
			
			_down.RemoveAllListeners((int)GUIMouseEventType.MOUSE_STAY);
			_down.AddListener(GUIMouseEventType.MOUSE_STAY,downRank);
		});
		
		_down.AddListener(GUIMouseEventType.OUT, delegate(GUIBaseEvent be) {
			_down.RemoveAllListeners((int)GUIMouseEventType.MOUSE_STAY);
		});
		
		_up.AddListener(GUIMouseEventType.CLICK, delegate(GUIBaseEvent be) {
			
			_up.RemoveAllListeners((int)GUIMouseEventType.MOUSE_STAY);
			_up.AddListener(GUIMouseEventType.MOUSE_STAY,upRank);
		});
		
		_up.AddListener(GUIMouseEventType.OUT, delegate(GUIBaseEvent be) {
			_up.RemoveAllListeners((int)GUIMouseEventType.MOUSE_STAY);
		});
		
	}
	
	
	private void downRank(GUIBaseEvent be){
		// The lower bound grows with the row count. With 10 rows the limit is -(450-150) = -300.
		// With 3 rows it is +15, which is above the start of -25, so the test fails and the list
		// does not scroll down. Each step is scaled by frame time, so the speed does not depend on
		// the frame rate.
		if((_rankContent.y - (130  * Time.deltaTime)) > -(_rankContent.childCount * 45-150)){
			_rankContent.y -= 130  * Time.deltaTime;
		}
	}
	
	private void upRank(GUIBaseEvent be){
		if((_rankContent.y + (130  * Time.deltaTime)) < -25){
			_rankContent.y += 130  * Time.deltaTime;
		}
	}
	
	/// <summary>
	/// Old rows are hidden and detached first. The caller's list itself is then stored, so the next
	/// call detaches exactly those rows.
	/// </summary>
	public void UpdateRank(List<BarraRank> users){
		for(int i = 0; i < _users.Count;i++){
			_users[i].visible = false;
			_rankContent.RemoveChild(_users[i]);
		}
		
		_users = users;
		
		for(int i = 0; i < users.Count; i++){
			users[i].y = i * 45;
			_rankContent.AddChild(users[i]);
		}
	}
	
	protected override void Update ()
	{
		base.Update ();
	}
	
}
