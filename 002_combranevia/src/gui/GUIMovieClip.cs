using System;
using UnityEngine;

namespace com.branevia.gui
{
	/// <summary>
	/// Plays frames from a sprite sheet by copying the current cell into the sprite's own texture.
	/// </summary>
	public class GUIMovieClip : GUISprite
	{
		// Seconds per frame.
		private float _spf;
		
		// Clip state.
		private ClipState _state;

		private enum ClipState
		{
			PLAY = 0, REVERSE = 1, STOP = 2
		}
		

		/// <summary>
		/// Loop state.
		/// </summary>
		private bool _loop;
		
		/// <summary>
		/// The total frames of this movie.
		/// </summary>
		private int _totalFrames;
		
		/// <summary>
		/// The clip.
		/// </summary>
		private Texture2D _clip;
		
		/// <summary>
		/// The frame to start this movie.
		/// </summary>
		private int _startFrame;
		
		/// <summary>
		/// The current frame.
		/// </summary>
		private int _frame;
		
		/// <summary>
		/// The width of movie, because in clip has many spirits.
		/// </summary>
		private int _cellWidth;
		
		/// <summary>
		/// The height of movie, because in clip has many spirits.
		/// </summary>
		private int _cellHeight;
		
		/// <summary>
		/// The elapsed time.
		/// </summary>
		private float _elapsed;
		

		
		/// <summary>
		/// Gets or sets the real fps.
		/// </summary>
		public virtual float fps {
			get { return 1 / _spf; }
			// Zero or negative fps falls back to one second per frame; fps 25 gives _spf 0.04.
			set { _spf = (value <= 0) ? 1 : 1 / value; }
		}
		
		/// <summary>
		/// Gets or sets the loop state.
		/// </summary>
		public virtual bool loop {
			get { return _loop; }
			set { _loop = value; }
		}
		
		/// <summary>
		/// Gets or sets the total frames.
		/// </summary>
		public virtual int totalFrames {
			get { return _totalFrames; }
			set { _totalFrames = value; }
		}
		
		/// <summary>
		/// Gets or sets movieclip.
		/// </summary>
		public override Texture2D texture {
			get { return _clip; }
			set
			{
				_clip = value;
				
				// Updating.
				if (_clip != null)
					UpdateRect();
			}
		}

		
		/// <summary>
		/// Gets or sets the start frame.
		/// </summary>
		public virtual int startFrame {
			get { return _startFrame; }
			set
			{
				_startFrame = value;
				// Refresh subbitmap.
				frame = frame;
			}
		}
		
		/// <summary>
		/// Gets or sets the frame.
		/// </summary>
		public virtual int frame {
			set {
				// Clamps to startFrame .. startFrame+totalFrames-1, e.g. start 4 with 3 frames
				// allows 4 to 6.
				_frame = (value<_startFrame) ? _startFrame : 
					(value>_startFrame+_totalFrames-1) ? (_startFrame+_totalFrames-1) : value;
				if (_clip != null)
					UpdateRect();
			}
			get { return _frame; }
		}
		
		/// <summary>
		/// Gets the width of the cell.
		/// </summary>
		public virtual int cellWidth {
			get { return _cellWidth; }
		}
		
		/// <summary>
		/// Gets the height of the cell.
		/// </summary>
		public virtual int cellHeight {
			get { return _cellHeight; }
		}
		
		/// <summary>
		/// Gets the cell size.
		/// </summary>
		public virtual Vector2 cellSize {
			get { return new Vector2(cellWidth, cellHeight); }
		}
		
		/// <summary>
		/// Play from specific frame.
		/// </summary>
		/// <param name="p_frame">
		/// A <see cref="System.Int32"/>.
		/// </param>
		public void Play(int p_frame) 
		{ frame = p_frame; _state = ClipState.PLAY; }
		
		/// <summary>
		/// Play from current frame.
		/// </summary>
		public void Play()
		{ _state = ClipState.PLAY; }
		
		/// <summary>
		/// Reverse play from specifiy frame.
		/// </summary>
		/// <param name="p_frame">
		/// A <see cref="System.Int32"/>.
		/// </param>
		public void PlayReverse(int p_frame)
		{ frame = p_frame; _state = ClipState.REVERSE; }
		
		/// <summary>
		/// Reverse play from current frame.
		/// </summary>
		public void PlayReverse()
		{  _state = ClipState.REVERSE; }
		
		/// <summary>
		/// Stops this movie.
		/// </summary>
		public void Stop()
		{ _state = ClipState.STOP; }
		
		/// <summary>
		/// Reset this movie to the first frame and stopping it.
		/// </summary>
		public void Reset(){
			Stop();
			frame = _startFrame;
		}
		
		
		/// <summary>
		/// Load a new movie.
		/// </summary>
		/// <param name="p_movie">
		/// Movie texture.
		/// </param>
		/// <param name="p_fps">
		/// Frame rate.
		/// </param>
		/// <param name="p_start_frame">
		/// The frame to start this movie.
		/// </param>
		/// <param name="p_total_frames">
		/// The total frames of this movie.
		/// </param>
		/// <param name="p_cell_width">
		/// The width of movie, because in clip has many spirits.
		/// </param>
		/// <param name="p_cell_height">
		/// The height of movie, because in clip has many spirits.
		/// </param>
		public void LoadMovie(Texture2D p_movie, float p_fps, int p_start_frame, int p_total_frames, int p_cell_width, int p_cell_height)
		{
			_cellWidth = p_cell_width;
			_cellHeight = p_cell_height;
			_startFrame = p_start_frame;
			_totalFrames = p_total_frames;
			// Cell size, range and speed are set before the texture so UpdateRect uses the new
			// values.
			fps = p_fps;
			
			// Generating new texture spirit.
			base.texture = new Texture2D(_cellWidth, _cellHeight);
			
			// Updating spirit.
			_frame = _startFrame;
			// Assigning the clip draws the start frame.
			texture = p_movie;
		}
		

		
		// Update rect.
		private void UpdateRect()
		{
			// Number of cells per row and per column in the sheet.
			int columns = _clip.width  / _cellWidth;
			int rows = _clip.height / _cellHeight;
			
			int column = frame % columns;
			// Rows counted from the top, while texture pixel rows start at the bottom, hence the
			// flip; e.g. 4 rows, frame 0 reads row 3.
			int row = rows - 1 - frame / columns;
			
			base.texture.SetPixels(_clip.GetPixels(column * _cellWidth, row * _cellHeight, _cellWidth, _cellHeight));
			base.texture.Apply();
		}

		protected override void Update ()
		{
			// Filter for game draw events.
			base.Update ();
			
			// Break event, if nothing was specified.
			if (_clip == null) return;
			
			switch(_state) {
			case ClipState.PLAY:
				// Running behavior of clip spirit.
				if (_elapsed >= _spf) {
					// At the last frame playback wraps to the start when looping, otherwise it
					// holds there.
					if (frame + 1 > _startFrame + _totalFrames - 1) { 
						if (_loop) frame = _startFrame;
					}
					else frame = frame + 1;
					
					// Reset to zero rather than subtracting _spf, so leftover time is dropped and
					// a slow frame never advances more than one frame.
					_elapsed = 0;
				}
				
				// Acumulate time.
				_elapsed += Time.deltaTime;
				break;
			case ClipState.REVERSE:
				// Running reverse behavior of clip spirit.
				if (_elapsed >= _spf) {
					if (frame - 1 < _startFrame) {
						// At the first frame reverse playback wraps to the last when looping,
						// otherwise it holds.
						if (_loop) frame = _startFrame + _totalFrames - 1;
					}
					else {
						frame = frame - 1;
					}
					
					_elapsed = 0;
				}
				
				// Acumulate time.
				_elapsed += Time.deltaTime;
				break;
			}
		}
		
		protected override void Draw ()
		{	
			// Filter for draw events.
			base.Draw ();
		}
		
		protected static new string defaultName
		{
			get { return "$GUIMovieClip" + GUIDisplayObject.instanceCount; }
		}
		

		
		public GUIMovieClip()
			: this (defaultName, null, 1, 0, 1,1,1)
		{ 
		}
		

		
		public GUIMovieClip(Texture2D p_texture)
			: this (defaultName, p_texture, 1, 0, 1,1,1)
		{ 
		}
		

		public GUIMovieClip(string p_name)
			: this (p_name, null, 1, 0, 1,1,1)
		{
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="GUIMovieClip"/> class.
		/// </summary>
		/// <param name="p_name">
		/// Object name, must be unique.
		/// </param>
		/// <param name="p_movie">
		/// Movie to load.
		/// </param>
		/// <param name="p_frame_rate">
		/// Frame rate to use.
		/// </param>
		/// <param name="p_start_frame">
		/// Movie start frame.
		/// </param>
		/// <param name="p_total_frames">
		/// Total of frames in this movie.
		/// </param>
		/// <param name="p_cell_width">
		/// Each movie cell width.
		/// </param>
		/// <param name="p_cell_height">
		/// Each movie cell height.
		/// </param>
		public GUIMovieClip(string p_name, Texture2D p_movie, float p_frame_rate, int p_start_frame, int p_total_frames, int p_cell_width, int p_cell_height)
			: base(p_name, null)
		{
			// Starts stopped; Play or PlayReverse is needed to animate.
			_elapsed = 0;
			_loop = false;
			_state = ClipState.STOP;
			
			LoadMovie(p_movie, 
				p_frame_rate, 
				p_start_frame, 
				p_total_frames, 
				p_cell_width, 
				p_cell_height);
		}
	}
}
