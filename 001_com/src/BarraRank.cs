/*
 * Builds one ranking row: a background bar, an arrow sprite and four text fields for position,
 * name, points and time. The constructor reads the time string as seconds and formats it as
 * minutes, seconds and hundredths. It then sets fonts, widths and alignment on the text fields,
 * and only after that places each child at a fixed offset. The row's height is read from and
 * written to the background sprite.
 */
using System;
using UnityEngine;
using com.branevia.gui;
using System.Globalization;

class BarraRank: GUIContainer {
	private GUISprite _back;
	private GUISprite _seta;
	
	private GUITextField _pos;
	private GUITextField _name;
	private GUITextField _points;
	private GUITextField _time;
	
	public BarraRank(int position, string name, string points, string time) {
		_back = new GUISprite(RocknrollGUI.LoadTexture("back_barra_ranking_geral"));
		
		AddChild(_back);
		
		_seta = new GUISprite(RocknrollGUI.LoadTexture("seta_pos"));
		
		AddChild(_seta);
		
		_pos = new GUITextField();
		_pos.text = position.ToString();
		
		AddChild(_pos);
		
		_name = new GUITextField();
		_name.text = name;
		
		AddChild(_name);
		
		_points = new GUITextField();
		_points.text = points.ToString()+" pts";
		
		AddChild(_points);
		
		_time = new GUITextField();
		
		NumberFormatInfo ni = new NumberFormatInfo();
		ni.NumberDecimalSeparator = ".";
		
		// Commas are turned into dots, so "83,456" and "83.456" both parse to 83.456 under the
		// dot-separator format. A string that is not a number makes Convert throw, and the row is
		// then never built.
		double sec = Convert.ToDouble(time.Replace(',','.'),ni);
		
		_time.text = FormatTime(sec);
		
		AddChild(_time);
		
		FormatTexts();
		
		Positione();
	    
		
	}
	
	/// <summary>
	/// The height is the background's alone, so the text fields never change what the row reports
	/// as its height.
	/// </summary>
	public override float height{
		get{
			return _back.height;
		}
		set{
			_back.height = value;
		}
	}
	
	/// <summary>
	/// Example: 83.456 gives min 1, sec "23" and thousandths 456, which are cut to "45", so the
	/// result is "1:23:45". Minutes are not padded, so 5 seconds shows as "0:05:00".
	/// </summary>
	private string FormatTime(double p_seconds) {
		
		int min = (int)p_seconds/60;
		
		int sec_t = (int)p_seconds%60;
		string sec = sec_t.ToString();
		
		sec = sec.Length == 1 ? "0"+sec : sec;		
		
		string secs = ((int)Math.Truncate((p_seconds - Math.Truncate(p_seconds))*1000)).ToString();
		// Thousandths are padded on the left to three digits, then cut to two: 50 gives "050",
		// then "05".
		if(secs.Length < 3){
			secs = secs.PadLeft(3, '0');
		}
		if(secs.Length > 2){
			secs = secs.Substring(0,2);
		}
		
		return min + ":" + sec + ":" + secs; 
     }
	
	private void Positione(){
		_back.x = -5;
		_back.y = 4;
		
		_seta.y = 0;
		_seta.x = 15;
		
		_pos.x = 0;
		_pos.y = 6;
		
		_time.x = 95;
		_time.y = 6;
			
		_points.x = 147;
		_points.y = 6;
		
		_name.x = 40;
		_name.y = 6;
		
		
	}
	
	private void FormatTexts() {
		_pos.autoSize = TextFieldAutoSize.HORIZONTAL;
		_pos.width = 24;
		_pos.aligment = TextFieldAligment.CENTER;
		_pos.font = GUIFontLibrary.LoadFont("FrutigerLTStd-Black14");
		
		_name.autoSize = TextFieldAutoSize.VERTICAL;
		_name.font = GUIFontLibrary.LoadFont("FrutigerLTStd-Black14");
		
		_points.autoSize = TextFieldAutoSize.HORIZONTAL;
		_points.font = GUIFontLibrary.LoadFont("FrutigerLTStd-Black14");
		_points.width = 70;
		_points.aligment = TextFieldAligment.CENTER;
		
		_time.autoSize = TextFieldAutoSize.HORIZONTAL;
		_time.font = GUIFontLibrary.LoadFont("FrutigerLTStd-Black14");
		_time.width = 70;
		_time.aligment = TextFieldAligment.CENTER;
		
	}

}
