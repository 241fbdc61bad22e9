using System.Collections.Generic;
using _169E4A3E;
using _169E4A3E._157877B0D;

/// <summary>
/// Emotion event of an actor: one weight per face pose of the actor's emotion set, either stored
/// or keyed over the event.
/// </summary>
public class ActorEmotionEvent : TimelineEvent
{
	public const string c_emotionWeightPropertyName = "emotionWeight";

	public List<float> emotionWeight { get; set; }

	/// <summary>
	/// Fills weights in pose order, keyed weights sampled at time; poses without a weight get 0.
	/// </summary>
	public void GetEmotionWeights(float time, float[] weights)
	{
		List<float> values = emotionWeight;
		T_9A08F5D2 keyedProperty = FindKeyedProperty(c_emotionWeightPropertyName);
		if (keyedProperty != null && keyedProperty.ImplementsFloatListFrame())
		{
			values = keyedProperty.GetFloatListFrame(CalculateRelativeTime(time), 1f);
		}
		for (int i = 0; i < weights.Length; i++)
		{
			weights[i] = (values != null && i < values.Count) ? values[i] : 0f;
		}
	}
}
