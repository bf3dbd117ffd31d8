/*
 * Reports a player's power-up slot state through EventManager as a "changePowerUp" event. The
 * per-player second argument comes from player, and a numeric code comes from the state. Start
 * reports state 0 once when the component starts.
 */
using UnityEngine;
using com.branevia.events;
using com.branevia.manager;

public class HudItem : MonoBehaviour 
{	
	/// <summary>
	/// Only 1 and 2 dispatch anything; any other value makes State do nothing.
	/// </summary>
	public int player;
	void Start () 
	{
		State(0);
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
	
	/// <summary>
	/// Maps each state to the number that is dispatched: 0 to 0, 1 to 7, 2 to 4, 3 to 6, 4 to 1, 5
	/// to 2, 6 to 3, 7 to 5 and 8 to 8. States outside 0 to 8 dispatch nothing. For example, player
	/// 2 in state 3 dispatches "changePowerUp2" with 6.
	/// </summary>
	public void State(int state)
	{
		switch (state)
		{		
			case 0:
			{
				switch (player)
				{
					case 1:
						// Player 1 uses "changePowerUp1" and player 2 uses "changePowerUp2" in
						// every case below; only the number differs.
						EventManager.Dispatch("changePowerUp", "changePowerUp1", 0);
						break;
					case 2:
						EventManager.Dispatch("changePowerUp", "changePowerUp2", 0);
						break;
				}
                break;
			}
			case 1:
			{
				switch (player)
				{
					case 1:
						EventManager.Dispatch("changePowerUp", "changePowerUp1", 7);
						break;
					case 2:
						EventManager.Dispatch("changePowerUp", "changePowerUp2", 7);
						break;
				}
                break;
			}
			case 2:
			{
				switch (player)
				{
					case 1:
						EventManager.Dispatch("changePowerUp", "changePowerUp1", 4);
						break;
					case 2:
						EventManager.Dispatch("changePowerUp", "changePowerUp2", 4);
						break;
				}
                break;
			}
			case 3:
			{
				switch (player)
				{
					case 1:
						EventManager.Dispatch("changePowerUp", "changePowerUp1", 6);
						break;
					case 2:
						EventManager.Dispatch("changePowerUp", "changePowerUp2", 6);
						break;
				}
                break;
			}
			case 4:
			{
				switch (player)
				{
					case 1:
						EventManager.Dispatch("changePowerUp", "changePowerUp1", 1);
						break;
					case 2:
						EventManager.Dispatch("changePowerUp", "changePowerUp2", 1);
						break;
				}
                break;
			}
			case 5:
			{
				switch (player)
				{
					case 1:
						EventManager.Dispatch("changePowerUp", "changePowerUp1", 2);
						break;
					case 2:
						EventManager.Dispatch("changePowerUp", "changePowerUp2", 2);
						break;
				}
                break;
			}
			case 6:
			{
				switch (player)
				{
					case 1:
						EventManager.Dispatch("changePowerUp", "changePowerUp1", 3);
						break;
					case 2:
						EventManager.Dispatch("changePowerUp", "changePowerUp2", 3);
						break;
				}
                break;
			}
			case 7:
			{
				switch (player)
				{
					case 1:
						EventManager.Dispatch("changePowerUp", "changePowerUp1", 5);
						break;
					case 2:
						EventManager.Dispatch("changePowerUp", "changePowerUp2", 5);
						break;
				}
                break;
			}
			case 8:
			{
				switch (player)
				{
					case 1:
						EventManager.Dispatch("changePowerUp", "changePowerUp1", 8);
						break;
					case 2:
						EventManager.Dispatch("changePowerUp", "changePowerUp2", 8);
						break;
				}
                break;
			}
		}
		
	}
}
