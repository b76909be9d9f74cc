using System;
using UnityEngine;
using SharedEngine.iTween;

/// <summary>
/// One easing step of an EasingAnim entry: which property it moves and along which curve.
/// </summary>
[System.Serializable]
public class EasingInfo
{
	public EasingElement easingElementType = EasingElement.Pos;
	public EaseType easeType = EaseType.linear;

	/// <summary>
	/// The curve picked by easeType.
	/// </summary>
	public EasingFunction Func
	{
		// Looked up on every read, so a change to easeType takes effect at once with no cached
		// delegate to reset.
		get { return Easing.GetEasingFunction( easeType ); }
	}
}

/// <summary>
/// Easing curves in the (from, to, weight) form of EasingFunction, one for each EaseType; a
/// weight of 0 gives from and 1 gives to (spring, back and elastic overshoot on the way, and
/// punch swings about from and comes back to it). The Do helpers apply a curve to each component.
/// </summary>
public static class Easing
{
	private const float PI = (float)Math.PI;

	/// <summary>
	/// Any EaseType without a case here, linear included, falls through to Linear.
	/// </summary>
	public static EasingFunction GetEasingFunction( EaseType easeType )
	{
		switch( easeType )
		{
		case EaseType.easeInQuad:		return InQuad;
		case EaseType.easeOutQuad:		return OutQuad;
		case EaseType.easeInOutQuad:	return InOutQuad;
		case EaseType.easeInCubic:		return InCubic;
		case EaseType.easeOutCubic:		return OutCubic;
		case EaseType.easeInOutCubic:	return InOutCubic;
		case EaseType.easeInQuart:		return InQuart;
		case EaseType.easeOutQuart:		return OutQuart;
		case EaseType.easeInOutQuart:	return InOutQuart;
		case EaseType.easeInQuint:		return InQuint;
		case EaseType.easeOutQuint:		return OutQuint;
		case EaseType.easeInOutQuint:	return InOutQuint;
		case EaseType.easeInSine:		return InSine;
		case EaseType.easeOutSine:		return OutSine;
		case EaseType.easeInOutSine:	return InOutSine;
		case EaseType.easeInExpo:		return InExpo;
		case EaseType.easeOutExpo:		return OutExpo;
		case EaseType.easeInOutExpo:	return InOutExpo;
		case EaseType.easeInCirc:		return InCirc;
		case EaseType.easeOutCirc:		return OutCirc;
		case EaseType.easeInOutCirc:	return InOutCirc;
		case EaseType.spring:			return Spring;
		case EaseType.easeInBounce:		return InBounce;
		case EaseType.easeOutBounce:	return OutBounce;
		case EaseType.easeInOutBounce:	return InOutBounce;
		case EaseType.easeInBack:		return InBack;
		case EaseType.easeOutBack:		return OutBack;
		case EaseType.easeInOutBack:	return InOutBack;
		case EaseType.easeInElastic:	return InElastic;
		case EaseType.easeOutElastic:	return OutElastic;
		case EaseType.easeInOutElastic:	return InOutElastic;
		case EaseType.punch:			return Punch;
		default:						return Linear;
		}
	}

	public static float DoFloat( EasingFunction func, float from, float to, float weight )
	{
		return func( from, to, weight );
	}

	public static Vector3 DoVector3( EasingFunction func, Vector3 from, Vector3 to, float weight )
	{
		// Each axis is eased on its own with the same weight; Linear from (0,0,0) to (2,4,6) at
		// 0.5 gives (1,2,3).
		return new Vector3( func( from.x, to.x, weight ), func( from.y, to.y, weight ), func( from.z, to.z, weight ) );
	}

	#region Curves
	public static float Linear( float from, float to, float weight )
	{
		return from + ( to - from ) * weight;
	}

	public static float Spring( float from, float to, float weight )
	{
		// Spring is the only curve that clamps its weight; the others extrapolate past 0 and 1.
		weight = Clamp01( weight );
		// At weight 0 the sine term is 0, giving from; at weight 1 the (1 - weight) factors
		// vanish, giving exactly to.
		weight = ( Sin( weight * PI * ( 0.2f + 2.5f * weight * weight * weight ) ) * Pow( 1f - weight, 2.2f ) + weight ) * ( 1f + ( 1.2f * ( 1f - weight ) ) );
		return from + ( to - from ) * weight;
	}

	public static float InQuad( float from, float to, float weight )
	{
		return ( to - from ) * weight * weight + from;
	}

	public static float OutQuad( float from, float to, float weight )
	{
		return -( to - from ) * weight * ( weight - 2f ) + from;
	}

	public static float InOutQuad( float from, float to, float weight )
	{
		float change = to - from;
		weight *= 2f;
		// The weight is doubled so each half runs its own curve; at weight 0.5 both halves give
		// from + change * 0.5.
		if( weight < 1f )
			return change * 0.5f * weight * weight + from;
		weight -= 1f;
		return -change * 0.5f * ( weight * ( weight - 2f ) - 1f ) + from;
	}

	public static float InCubic( float from, float to, float weight )
	{
		return ( to - from ) * weight * weight * weight + from;
	}

	public static float OutCubic( float from, float to, float weight )
	{
		weight -= 1f;
		return ( to - from ) * ( weight * weight * weight + 1f ) + from;
	}

	public static float InOutCubic( float from, float to, float weight )
	{
		float change = to - from;
		weight *= 2f;
		if( weight < 1f )
			return change * 0.5f * weight * weight * weight + from;
		// Shifting by 2 puts the second half on [-1, 0], so weight 1 ends at 0 and returns from +
		// change.
		weight -= 2f;
		return change * 0.5f * ( weight * weight * weight + 2f ) + from;
	}

	public static float InQuart( float from, float to, float weight )
	{
		return ( to - from ) * weight * weight * weight * weight + from;
	}

	public static float OutQuart( float from, float to, float weight )
	{
		weight -= 1f;
		return -( to - from ) * ( weight * weight * weight * weight - 1f ) + from;
	}

	public static float InOutQuart( float from, float to, float weight )
	{
		float change = to - from;
		weight *= 2f;
		if( weight < 1f )
			return change * 0.5f * weight * weight * weight * weight + from;
		weight -= 2f;
		return -change * 0.5f * ( weight * weight * weight * weight - 2f ) + from;
	}

	public static float InQuint( float from, float to, float weight )
	{
		return ( to - from ) * weight * weight * weight * weight * weight + from;
	}

	public static float OutQuint( float from, float to, float weight )
	{
		weight -= 1f;
		return ( to - from ) * ( weight * weight * weight * weight * weight + 1f ) + from;
	}

	public static float InOutQuint( float from, float to, float weight )
	{
		float change = to - from;
		weight *= 2f;
		if( weight < 1f )
			return change * 0.5f * weight * weight * weight * weight * weight + from;
		weight -= 2f;
		return change * 0.5f * ( weight * weight * weight * weight * weight + 2f ) + from;
	}

	public static float InSine( float from, float to, float weight )
	{
		float change = to - from;
		return -change * Cos( weight * ( PI * 0.5f ) ) + change + from;
	}

	public static float OutSine( float from, float to, float weight )
	{
		return ( to - from ) * Sin( weight * ( PI * 0.5f ) ) + from;
	}

	public static float InOutSine( float from, float to, float weight )
	{
		return -( to - from ) * 0.5f * ( Cos( PI * weight ) - 1f ) + from;
	}

	public static float InExpo( float from, float to, float weight )
	{
		// At weight 0 this is 2^-10, about 0.001 of the change, not exactly from; OutExpo likewise
		// stops about 0.001 short of to at weight 1.
		return ( to - from ) * Pow( 2f, 10f * ( weight - 1f ) ) + from;
	}

	public static float OutExpo( float from, float to, float weight )
	{
		return ( to - from ) * ( -Pow( 2f, -10f * weight ) + 1f ) + from;
	}

	public static float InOutExpo( float from, float to, float weight )
	{
		float change = to - from;
		weight *= 2f;
		if( weight < 1f )
			return change * 0.5f * Pow( 2f, 10f * ( weight - 1f ) ) + from;
		weight -= 1f;
		return change * 0.5f * ( -Pow( 2f, -10f * weight ) + 2f ) + from;
	}

	public static float InCirc( float from, float to, float weight )
	{
		// A weight outside [-1, 1] makes the square root negative, and Math.Sqrt then returns NaN.
		return -( to - from ) * ( Sqrt( 1f - weight * weight ) - 1f ) + from;
	}

	public static float OutCirc( float from, float to, float weight )
	{
		weight -= 1f;
		return ( to - from ) * Sqrt( 1f - weight * weight ) + from;
	}

	public static float InOutCirc( float from, float to, float weight )
	{
		float change = to - from;
		weight *= 2f;
		if( weight < 1f )
			return -change * 0.5f * ( Sqrt( 1f - weight * weight ) - 1f ) + from;
		weight -= 2f;
		return change * 0.5f * ( Sqrt( 1f - weight * weight ) + 1f ) + from;
	}

	public static float InBounce( float from, float to, float weight )
	{
		float change = to - from;
		// OutBounce run backwards in time and flipped, so the bounces come at the start.
		return change - OutBounce( 0f, change, 1f - weight ) + from;
	}

	public static float OutBounce( float from, float to, float weight )
	{
		float change = to - from;
		// Four parabolas split at 1/2.75, 2/2.75 and 2.5/2.75; at weight 1 the last gives 7.5625 *
		// (0.125/2.75)^2 + 0.984375 = 1, ending on to.
		if( weight < ( 1f / 2.75f ) )
			return change * ( 7.5625f * weight * weight ) + from;

		if( weight < ( 2f / 2.75f ) )
		{
			weight -= ( 1.5f / 2.75f );
			return change * ( 7.5625f * weight * weight + 0.75f ) + from;
		}

		if( weight < ( 2.5f / 2.75f ) )
		{
			weight -= ( 2.25f / 2.75f );
			return change * ( 7.5625f * weight * weight + 0.9375f ) + from;
		}

		weight -= ( 2.625f / 2.75f );
		return change * ( 7.5625f * weight * weight + 0.984375f ) + from;
	}

	public static float InOutBounce( float from, float to, float weight )
	{
		float change = to - from;
		if( weight < 0.5f )
			return InBounce( 0f, change, weight * 2f ) * 0.5f + from;
		return OutBounce( 0f, change, weight * 2f - 1f ) * 0.5f + change * 0.5f + from;
	}

	public static float InBack( float from, float to, float weight )
	{
		const float s = 1.70158f;
		// With s = 1.70158 the value first dips below from, then reaches (s + 1) - s = 1 of the
		// change at weight 1.
		return ( to - from ) * weight * weight * ( ( s + 1f ) * weight - s ) + from;
	}

	public static float OutBack( float from, float to, float weight )
	{
		const float s = 1.70158f;
		weight -= 1f;
		return ( to - from ) * ( weight * weight * ( ( s + 1f ) * weight + s ) + 1f ) + from;
	}

	public static float InOutBack( float from, float to, float weight )
	{
		// The in-out form uses the larger constant 1.70158 * 1.525 for its overshoot.
		const float s = 1.70158f * 1.525f;
		float change = to - from;
		weight *= 2f;
		if( weight < 1f )
			return change * 0.5f * ( weight * weight * ( ( s + 1f ) * weight - s ) ) + from;
		weight -= 2f;
		return change * 0.5f * ( weight * weight * ( ( s + 1f ) * weight + s ) + 2f ) + from;
	}

	public static float InElastic( float from, float to, float weight )
	{
		float change = to - from;
		// The exact checks pin the ends to from and to; any other weight, even one very close to 0
		// or 1, goes through the formula.
		if( 0f == weight )
			return from;
		if( 1f == weight )
			return to;

		const float p = 0.3f;
		const float s = p / 4f;
		weight -= 1f;
		return -( change * Pow( 2f, 10f * weight ) * Sin( ( weight - s ) * ( 2f * PI ) / p ) ) + from;
	}

	public static float OutElastic( float from, float to, float weight )
	{
		float change = to - from;
		if( 0f == weight )
			return from;
		if( 1f == weight )
			return to;

		const float p = 0.3f;
		const float s = p / 4f;
		return change * Pow( 2f, -10f * weight ) * Sin( ( weight - s ) * ( 2f * PI ) / p ) + change + from;
	}

	public static float InOutElastic( float from, float to, float weight )
	{
		float change = to - from;
		if( 0f == weight )
			return from;
		if( 1f == weight )
			return to;

		const float p = 0.3f;
		const float s = p / 4f;
		weight = weight * 2f - 1f;
		if( weight < 0f )
			return -0.5f * ( change * Pow( 2f, 10f * weight ) * Sin( ( weight - s ) * ( 2f * PI ) / p ) ) + from;
		return change * Pow( 2f, -10f * weight ) * Sin( ( weight - s ) * ( 2f * PI ) / p ) * 0.5f + change + from;
	}

	/// <summary>
	/// A shake that reaches toward to and dies away, ending back at from.
	/// </summary>
	public static float Punch( float from, float to, float weight )
	{
		// Outside (0, 1) it returns from; at weight 1 the formula alone would leave a small 2^-10
		// scaled sine offset.
		if( 0f >= weight || 1f <= weight )
			return from;

		const float period = 0.3f;
		// The amplitude halves every 0.1 of weight and the sine completes a cycle every 0.3.
		return from + ( to - from ) * Pow( 2f, -10f * weight ) * Sin( weight * ( 2f * PI ) / period );
	}
	#endregion

	private static float Clamp01( float value )
	{
		// A NaN weight fails both tests and passes through unchanged.
		return value < 0f ? 0f : ( value > 1f ? 1f : value );
	}

	private static float Sin( float value )
	{
		return (float)Math.Sin( value );
	}

	private static float Cos( float value )
	{
		return (float)Math.Cos( value );
	}

	private static float Pow( float value, float power )
	{
		return (float)Math.Pow( value, power );
	}

	private static float Sqrt( float value )
	{
		return (float)Math.Sqrt( value );
	}
}
