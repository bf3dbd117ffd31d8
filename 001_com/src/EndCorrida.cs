/*
 * End-of-race screen run as a timed sequence tracked by currentStatus. Show waits 2 s, then Show2
 * shows the positions and title (1), hides them after 8 s (2), shows the partial championship 3.2
 * s later (3), and 10 s after that hides it and dispatches END (4). A key press calls Next, which
 * cancels pending timers and jumps one stage ahead.
 */
using UnityEngine;
using com.branevia.events;
using com.branevia.gui;
using com.branevia.manager;
using com.branevia.motion.tween;
using com.branevia.motion.tween.transition;
using com.branevia.system;

public class EndCorrida : GUIContainer
{
	private GUISprite _back;
	private GUISprite _title;
	private GUISprite _titleParcial;
	private GUISprite _continuar;
	private Posicoes _posicoes;
	private Posicoes _parcialChampionship;
	/// <summary>
	/// Set for the length of each show or hide transition so that key presses can't skip a stage
	/// mid-animation.
	/// </summary>
	private bool isTweening;
	/// <summary>
	/// 0 before Show2 runs, then 1 to 4 through the stages; Next handles only 1 to 3.
	/// </summary>
	private int currentStatus;

	//----------------------------------------------------------
	// GET / SET
	//----------------------------------------------------------

	public override float width
	{
		// Size is taken from the positions panel, so Positione centres the other children against
		// it.
		get
		{
			return _posicoes.width;
		}

		set
		{
			_posicoes.width = value;
		}
	}

	public override float height
	{
		get
		{
			return _posicoes.height;
		}

		set
		{
			_posicoes.height = value;
		}
	}

	public EndCorrida()
	{
		Init();
	}

	//----------------------------------------------------------
	// LIFECYCLE
	//----------------------------------------------------------

	private void Init()
	{
		_title = new GUISprite(RocknrollGUI.LoadTexture("text_fim_corrida"));
		AddChild(_title);

		_titleParcial = new GUISprite(RocknrollGUI.LoadTexture("text_parcial_campeonato"));
		AddChild(_titleParcial);
		_titleParcial.scaleY = 0.0f;

		_continuar = new GUISprite(RocknrollGUI.LoadTexture("continuar"));
		AddChild(_continuar);
			
		// posicoes
		_posicoes = new Posicoes(false);
		_posicoes.Hide(true);
		AddChild(_posicoes);

		// Not added as a child yet; ShowParcialCampeonato adds it when its stage begins.
		_parcialChampionship = new Posicoes(true);
		_parcialChampionship.Hide(true);

		// positioning
		Positione();
	}

	private void Positione()
	{
		_title.y = 0.0f;
		_title.x = (width - _title.width) / 2.0f;
		_titleParcial.y = 0.0f;
		_titleParcial.x = (width - _titleParcial.width) / 2.0f;

		_posicoes.y = 20.0f;
		_parcialChampionship.y = 20.0f;

		_continuar.x = (width - _continuar.width) / 2.0f;
		// Placed 50 units below the bottom of the positions panel.
		_continuar.y = height + 50.0f;
	}

	//----------------------------------------------------------
	// MODIFIERS
	//----------------------------------------------------------

	public void Hide(bool isNow)
	{
		if (isNow)
		{
			visible = false;
			_title.scaleY = 0.0f;
			_posicoes.Hide(true);
		}
		else
		{
			_posicoes.Hide(false);

			Timer.TimedFunction
			(
				1.8f, delegate
				{
					// Collapses the title 1.8 s after the positions start hiding.
					ByteTween.Add(_title, "scaleY", 0.0f, 0.4f, 0.0f, CubicEase.Out);
				}
			);
		}
	}

	private void ShowEndCorrida()
	{
		isTweening = true;

		visible = true;
		_posicoes.Show();

		Timer.TimedFunction(1.0f, delegate {  isTweening = false; });
		ByteTween.Add(_title, "scaleY", 1.0f, 0.4f, 0.0f, CubicEase.Out);
	}

	private void HideEndCorrida()
	{
		_posicoes.Hide(false);
		isTweening = true;

		// Keys stay blocked for 1.7 s while the positions and title hide.
		Timer.TimedFunction(1.7f, delegate { isTweening = false; });
		ByteTween.Add(_title, "scaleY", 0.0f, 0.5f, 0.9f, CubicEase.Out);
	}

	private void ShowParcialCampeonato()
	{
		isTweening = true;

		ByteTween.Add(_titleParcial, "scaleY", 1.0f, 0.4f, 0.0f, CubicEase.Out);

		AddChild(_parcialChampionship);
		_parcialChampionship.Show();

		Timer.TimedFunction(1.0f, delegate { isTweening = false; });
	}

	private void EndParcialCampeonato()
	{
		_parcialChampionship.Hide(false);
		isTweening = true;

		ByteTween.Add(_titleParcial, "scaleY", 0.0f, 0.5f, 0.9f, CubicEase.Out);
		Timer.TimedFunction(1.0f, delegate { isTweening = false; });

		ByteTween.Add(_continuar, "alpha", 0.0f, 0.5f, 0.0f, CubicEase.Out);

		// END is dispatched after the hide tweens finish.
		Timer.TimedFunction(2.6f, delegate { Dispatch((int)EndCorridaEvents.END); });
	}
	
	public void Show()
	{
		// Starts the sequence after 2 s; Show2 is looked up by name, so renaming it breaks this
		// call.
		Timer.TimedFunction(2.0f, this, "Show2");
	}


	protected override void Update()
	{
		base.Update();

		// A held key keeps advancing, but Next ignores it during tweens, so holding a key steps
		// once per finished transition.
		if (Input.anyKey == false)
			return;

		Next();
	}

	private void Next()
	{
		if (isTweening)
			return;
		
		switch (currentStatus)
			{
				case 1:
				
				// Drops the pending automatic timers so the skipped stage's schedule does not also
				// run.
				TimerManager.RemoveAll();
				currentStatus = 2;
				HideEndCorrida();
				// Same chain as Show2, but with 2 s instead of 3.2 s before the standings.
				Timer.TimedFunction(2.0f, delegate
				{
					currentStatus = 3;
					ShowParcialCampeonato();

					Timer.TimedFunction(10.0f, delegate
					{
						currentStatus = 4;
						EndParcialCampeonato();
					});
				});
				break;

				case 2:
					TimerManager.RemoveAll();
					currentStatus = 3;
					ShowParcialCampeonato();

					Timer.TimedFunction(10.0f, delegate
					{
						currentStatus = 4;
						EndParcialCampeonato();
					});
				break;

				// From the standings, this jumps straight to the end; stage 4 has no case, so
				// later keys do nothing.
				case 3:
					TimerManager.RemoveAll();
					currentStatus = 4;
					EndParcialCampeonato();
				break;
			}
	}
	
	public void Show2()
	{
		ShowEndCorrida();
		currentStatus = 1;
		
		Timer.TimedFunction(8.0f, delegate
		{
			currentStatus = 2;
			HideEndCorrida();

			Timer.TimedFunction(3.2f, delegate
			{
				currentStatus = 3;
				ShowParcialCampeonato();

				Timer.TimedFunction(10.0f, delegate
				{
					currentStatus = 4;
					EndParcialCampeonato();
				});
			});
		});
	}
}
