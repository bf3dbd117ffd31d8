/*
 * A ranking screen holding three MiniRank panels, one each for the standard, master and expert
 * categories. It posts a form to a web service when built and each time it is shown, then checks
 * that request in Update each frame. When the request finishes without error, the XML reply
 * becomes one BarraRank list per category, each list goes to its panel, and the request is
 * dropped. On an error the same request is sent again, so polling goes on until a reply succeeds.
 * Hide and Show fade alpha with tweens.
 */
using UnityEngine;
using com.branevia.gui;
using com.branevia.events;
using com.branevia.motion.tween;
using com.branevia.motion.tween.transition;
using System.Xml;
using System.Collections.Generic;

class Ranking: GUIContainer{
    /// <summary>
    /// The pending request. Null means there is nothing to poll.
    /// </summary>
    WWW con;
	
	private GUISprite _title = new GUISprite(RocknrollGUI.LoadTexture("text_ranking"));
	
	private GUISprite _back = new GUISprite(RocknrollGUI.LoadTexture("back_ranking"));
	
	private MiniRank _standard;
	private MiniRank _master;
	private MiniRank _expert;

	string strConnection = "http://ranking.example/Service1.asmx/getRanking";
	
	public Ranking()
    {
        // create the POST message
        WWWForm f = new WWWForm();
		f.AddField("lixo", 1);

        con = new WWW(strConnection, f);
		
		AddChild(_back);
		AddChild(_title);
		
		
		_standard = new MiniRank(RocknrollGUI.LoadTexture("text_standard"));
		AddChild(_standard);
		
		_master = new MiniRank(RocknrollGUI.LoadTexture("text_master"));
		AddChild(_master);
		
		_expert = new MiniRank(RocknrollGUI.LoadTexture("text_expert"));
		AddChild(_expert);
		
		
		
		Positione();
    }
	
	/// <summary>
	/// The reported width is the background's, and Positione centres the title with it.
	/// </summary>
	public override float width{
		get{
			return _back.width;
		}
		set{
			_back.width = value;
		}
	}
	
	/// <summary>
	/// This replaces any request still pending, and Update then polls the new one instead.
	/// </summary>
	private void Refresh(){
		// create the POST message
        WWWForm f = new WWWForm();
		f.AddField("lixo", 0);

        con = new WWW(strConnection, f);
	}
	
	private void Positione(){
		_standard.x = 44;
		_standard.y = 134;
		
		_master.x = 335;
		_master.y = 134;
		
		_expert.x = 620;
		_expert.y = 134;
		
		_title.y = 100;
		
		_title.x = (_back.width - _title.width)/2;
		
		
	}
	
	protected override void Update ()
	{
		base.Update ();
		if(con != null){
			// Nothing happens until the response has fully arrived, so a slow service only delays
			// the update.
			if(con.isDone){
                if(string.IsNullOrEmpty(con.error)){
					
					XmlDocument _xml = new XmlDocument();
					_xml.XmlResolver = null;
					
					// The reply must contain standard, master and expert elements, each holding
					// user elements with name, points and time attributes. Each category element
					// is read with no null check.
					_xml.LoadXml(con.data);
					//######## Standard
					XmlElement standard = (XmlElement)_xml.GetElementsByTagName("standard").Item(0);
                    
                    List<BarraRank> standardUsers = new List<BarraRank>();
                    for(int i = 0; i < standard.GetElementsByTagName("user").Count;i++){
                        XmlElement item = (XmlElement)standard.GetElementsByTagName("user").Item(i);
                        // Names are cut to at most 8 characters, so "Alexandria" becomes
                        // "Alexandr". The position is the 1-based order of the user element in the
                        // reply, not a value the reply carries.
                        BarraRank user = new BarraRank(i+1,item.GetAttribute("name").Substring(0,(item.GetAttribute("name").Length <= 8 ? item.GetAttribute("name").Length : 8)),item.GetAttribute("points"),item.GetAttribute("time"));
                        standardUsers.Add(user);
                    }
					
					_standard.UpdateRank(standardUsers);
					
					//######### Master
					XmlElement master = (XmlElement)_xml.GetElementsByTagName("master").Item(0);
                    
                    List<BarraRank> masterUsers = new List<BarraRank>();
                    for(int i = 0; i < master.GetElementsByTagName("user").Count;i++){
                        XmlElement item = (XmlElement)master.GetElementsByTagName("user").Item(i);
                        BarraRank user = new BarraRank(i+1,item.GetAttribute("name").Substring(0,(item.GetAttribute("name").Length <= 8 ? item.GetAttribute("name").Length : 8)),item.GetAttribute("points"),item.GetAttribute("time"));
                        masterUsers.Add(user);
                    }
					
					_master.UpdateRank(masterUsers);
					
					//######### Expert
					XmlElement expert = (XmlElement)_xml.GetElementsByTagName("expert").Item(0);
                    
                    List<BarraRank> expertUsers = new List<BarraRank>();
                    for(int i = 0; i < expert.GetElementsByTagName("user").Count;i++){
                        XmlElement item = (XmlElement)expert.GetElementsByTagName("user").Item(i);
                        BarraRank user = new BarraRank(i+1,item.GetAttribute("name").Substring(0,(item.GetAttribute("name").Length <= 8 ? item.GetAttribute("name").Length : 8)),item.GetAttribute("points"),item.GetAttribute("time"));
                        expertUsers.Add(user);
                    }
					
					_expert.UpdateRank(expertUsers);
					
                    // Clearing con stops polling, so each successful reply is applied only once.
                    con = null;
					
                }else{

						// The retry is sent as soon as a failure is seen. A service that keeps
						// failing therefore gets a new request each time the last one completes.
						WWWForm f = new WWWForm();
						f.AddField("lixo", 0);
                        con = new WWW(strConnection, f);
                    }
            }
			
		}
	}
	
	public void Hide(bool isNow){
		
		if(isNow){
			visible = false;
			alpha = 0;
			
		}else{
			// visible is cleared only when the 0.5 second fade ends, so the fade stays on screen
			// until then.
			ByteTween.Add(this,"alpha",0,0.5f,0,CubicEase.Out).AddListener(TweenEventType.UPDATE_COMPLETE,delegate(TweenEvent te) {
				visible = false;
			});
		}
	}
	
	/// <summary>
	/// Each showing starts a fresh fetch first, so the panels are refilled whenever the screen
	/// appears.
	/// </summary>
	public void Show(){
		Refresh();
		visible = true;
		ByteTween.Add(this,"alpha",1,1,0,CubicEase.Out);
	}
	
	
}
