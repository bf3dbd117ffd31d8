/*
 * Sends one or two players' scores to a web service as a form post. Each SendPoints overload sets
 * error and returns false on the first bad name or e-mail. Otherwise it starts the request and
 * returns true without waiting. Update polls until the request is done, reads the XML reply, then
 * dispatches COMPLETE or ERROR. Only one request is held, so a second send before the first
 * finishes replaces it.
 */
using System;
using UnityEngine;
using System.Text.RegularExpressions;
using com.branevia.events;
using com.branevia.gui;
using System.Xml;

class DataSend : GUIContainer
{
	
	public bool isSending = false;
	private WWW con;
	private string strConnection = "http://www.racing-scores.example/Service1.asmx/";
	public string error = "";
	
	public DataSend ()
	{
	}
	
	public bool SendPoints(string name, string email, int points, float time, int championship)
	{
		if (string.IsNullOrEmpty(name))
		{
			error = "Preencha o nome";
			return false;
		}
		if (string.IsNullOrEmpty(email))
		{
			error = "Preencha o e-mail";
			return false;
		}
		
		var regex = new Regex(@"^(([^<>()[\]\\.,;:\s@\""]+(\.[^<>()[\]\\.,;:\s@\""]+)*)|(\"".+\""))@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\])|(([a-zA-Z\-0-9]+\.)+[a-zA-Z]{2,}))$");
		
		if (!regex.IsMatch(email))
		{
			error = "Email inválido";
			return false;
		}
		
		WWWForm form = new WWWForm();
		form.AddField("p_name", name);
		form.AddField("p_email", email);
		form.AddField("p_points", points);
		// The decimal point is turned into a comma, so 12.5 is sent as "12,5".
		form.AddField("p_time", time.ToString().Replace('.', ','));
		form.AddField("p_championship", championship);
		form.AddField("p_key", "Chave");

		con = new WWW(strConnection + "RegisterPoints", form);
		return true;
	}

	public bool SendPoints(string name1, string name2, string email1, string email2, int points1, int points2, float time1, float time2, int championship)
	{
		if (string.IsNullOrEmpty(name1))
		{
			error = "Preencha o nome do Player 1.";
			return false;
		}
		if (string.IsNullOrEmpty(name2))
		{
			error = "Preencha o nome do Player 2.";
			return false;
		}
		if (string.IsNullOrEmpty(email1))
		{
			error = "Preencha o e-mail do Player 1.";
			return false;
		}
		if (string.IsNullOrEmpty(email2))
		{
			error = "Preencha o e-mail do Player 2.";
			return false;
		}

		var regex = new Regex(@"^(([^<>()[\]\\.,;:\s@\""]+(\.[^<>()[\]\\.,;:\s@\""]+)*)|(\"".+\""))@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\])|(([a-zA-Z\-0-9]+\.)+[a-zA-Z]{2,}))$");
		
		if (!regex.IsMatch(email1))
		{
			error = "Email do Player1 inválido.";
			return false;
		}
		if (!regex.IsMatch(email2))
		{
			error = "Email do Player2 inválido.";
			return false;
		}
		
		WWWForm form = new WWWForm();
		form.AddField("p_name1", name1);
		form.AddField("p_name2", name2);
		form.AddField("p_email1", email1);
		form.AddField("p_email2", email2);
		form.AddField("p_points1", points1);
		form.AddField("p_points2", points2);
		form.AddField("p_time1", time1.ToString().Replace('.', ','));
		form.AddField("p_time2", time2.ToString().Replace('.', ','));
		form.AddField("p_championship", championship);
		form.AddField("p_key1", "Chave");
		form.AddField("p_key2", "Chave");
		
		con = new WWW(strConnection + "RegisterPoints2User", form);
		return true;
	}
	
	protected override void Update ()
	{
		base.Update ();
		if (con != null && con.isDone)
		{
			var doc = new XmlDocument();
			doc.XmlResolver = null;
			// A failed request or a reply that is not XML leaves the document empty, so it ends
			// as an error.
			try { doc.LoadXml(con.data); } catch (XmlException) { }
			XmlNodeList status = doc.GetElementsByTagName("status");
			// Success needs no transport error and a first status element whose text is exactly
			// "0"; anything else goes to the error branch.
			if (string.IsNullOrEmpty(con.error) && status.Count > 0 && status[0].InnerText == "0")
			{
				error = "";
				// con is cleared before COMPLETE is dispatched, so a listener may start a new
				// send.
				con = null;
				this.Dispatch((int)DataSendEvents.COMPLETE);
			}
			else
			{
				XmlNodeList message = doc.GetElementsByTagName("error");
				// Prefers the service's own error element text, then the transport error, then an
				// empty string.
				error = message.Count > 0 ? message[0].InnerText : (con.error ?? "");
				this.Dispatch((int)DataSendEvents.ERROR);
				con = null;
			}
		}
	}
}
