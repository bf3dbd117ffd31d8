using System.Collections.Generic;

namespace com.branevia.game.score 
{
	public class ScoreValue
	{
		public float weight;
		public float value;
		
		public ScoreValue(float p_weight, float p_value)
		{
			weight = p_weight;
			value = p_value;
		}
	}
	
	
	public class Score
	{
		private Dictionary<int, ScoreValue> _table;
		
		public ScoreValue this[int p_attribute]
		{
			// Reading a missing attribute throws, as Dictionary indexing does.
			get { return _table[p_attribute]; }
			// Assigning null removes the attribute, so it no longer counts toward total.
			set { if (value == null) _table.Remove(p_attribute); else _table[p_attribute] = value; }
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="Score"/> class.
		/// </summary>
		public Score() { _table = new Dictionary<int, ScoreValue>(); }
		
		/// <summary>
		/// Gets the total normalized average of values in table. Value must be between 0.0f and 1.0f.
		/// </summary>
		public float total {
			get {
				float totalWeight = 0;
				float weightedSum = 0;
				
				foreach(KeyValuePair<int, ScoreValue> kvp in _table) {
					weightedSum += (kvp.Value.weight * kvp.Value.value);
					totalWeight += kvp.Value.weight;
				}
				
				// Weighted mean; e.g. weights 1 and 3 with values 1 and 0 give 0.25. Empty or zero
				// total weight gives 0.
				return (totalWeight <= 0) ? 0 : weightedSum / totalWeight;
			}
		}
	}
}
