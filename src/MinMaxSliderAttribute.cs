/// <summary>
/// Inspector attribute holding a minimum and a maximum float bound for a slider.
/// </summary>
public class MinMaxSliderAttribute : UnityEngine.PropertyAttribute {

	public readonly float max;
	public readonly float min;

	public MinMaxSliderAttribute(float min_, float max_) {
		min = min_;
		max = max_;
	}
}
