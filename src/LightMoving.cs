using System;
using UnityEngine;
/// <summary>
/// A class for light sources that have a parametric path
/// </summary>
public class LightMoving : LocalLight
{
	public LightMoving(float x, float y) : base(x, y) {}
	public LightMoving(Vector2 pos) : this(pos.x, pos.y) {}
	/// <summary>
	/// Just update the position, really
	/// </summary>
	public virtual void Update(float fixedTime)
	{
		// Func must be set first. Rate starts at 0, which holds the light at Func(0).
		pos = Func(fixedTime * Rate);
	} 
	Func<float, Vector2> func;
	public Func<float, Vector2> Func
	{
		private get{return func;}
		set{func = value;}
	}
	float rate;
	public float Rate
	{
		private get{return rate;}
		set{rate = value;}
	}
}
