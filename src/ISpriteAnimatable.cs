/// <summary>
/// Steps an animation by a time value and links to neighbours through prev and next.
/// </summary>
public interface ISpriteAnimatable
{
	bool StepAnim(float time);
	
	ISpriteAnimatable prev { get; set;}
	ISpriteAnimatable next { get; set;}
}
