/*
 * Small helpers for Unity vectors and integer grid coordinates. The Vector2 and Vector3 extension
 * methods return adjusted copies: offsets, component-wise multiply and divide, direction, angle,
 * distance and pivot rotation. The helper classes build vectors from components. XVector2Int is a
 * mutable integer pair with value equality, arithmetic operators and a fixed x-then-y layout for
 * XMemoryStream. XLibraryResourceHoler publishes the most recently awakened instance through a
 * static field, so other code can reach its two sprites.
 */
using UnityEngine;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;

public static class XVector2Extension
{
	public static Vector2 ToScreenCoordinatePosition( this Vector2 thisVector )
	{
		return XScreenCoordinate2D.WorldToScreenCoordinatePosition( thisVector );
	}
	
	public static Vector2 ToWorldCoordinatePosition( this Vector2 thisVector )
	{
		return XScreenCoordinate2D.ScreenToWorldCoordinatePosition( thisVector );
	}
	
	public static Vector3 ToVector3( this Vector2 thisVector )
	{
		return XVector3Helper.Create ( thisVector.x, thisVector.y, 0 );
	}
	
	public static Vector2 Random( this Vector2 thisVector )
	{
		return XRandomHelper.Random ( thisVector );
	}
	
	/// <summary>
	/// Component-wise product, not a dot product; e.g. (2,3) times (4,5) gives (8,15).
	/// </summary>
	public static Vector2 Multiply( this Vector2 thisVector, Vector2 multiplier )
	{
		Vector2 ret = new Vector2();
		
		ret.x = thisVector.x * multiplier.x;
		ret.y = thisVector.y * multiplier.y;
		
		return ret;
	}
	
	/// <summary>
	/// Component-wise quotient; a zero component in divider gives an infinite or NaN float
	/// component rather than an exception.
	/// </summary>
	public static Vector2 Divide( this Vector2 thisVector, Vector2 divider )
	{
		Vector2 ret = new Vector2();
		
		ret.x = thisVector.x / divider.x;
		ret.y = thisVector.y / divider.y;
		
		return ret;
	}
	
	/// <summary>
	/// Vector2 is a struct, so only the local copy changes and the caller's vector stays as it was.
	/// </summary>
	public static Vector2 MoveX( this Vector2 vector, float value )
	{
		Vector2 temp = vector;
		temp.x += value;
		return temp;
	}
	
	public static Vector2 MoveY( this Vector2 vector, float value )
	{
		Vector2 temp = vector;
		temp.y += value;
		return temp;
	}
	
	public static Vector2 Move( this Vector2 vector, float x, float y )
	{
		Vector2 temp = vector;
		temp.x += x;
		temp.y += y;
		return temp;
	}
	
	public static Vector2 DirectionVector( this Vector2 thisVector, Vector2 to )
	{
		// Unit vector pointing from this point toward to; when both points are equal the
		// difference is zero and normalized yields the zero vector.
		return ( to - thisVector ).normalized;
	}

	/// <summary>
	/// Counter-clockwise angle from the positive x axis in degrees, in the range 0 up to but not
	/// including 360.
	/// </summary>
	public static float Angle( this Vector2 thisVector )
	{
		var aim = thisVector.normalized;

		float angle = Mathf.Atan2 ( aim.y, aim.x ) * Mathf.Rad2Deg;
		
		// Atan2 returns -180 to 180 and negatives are shifted up, e.g. (0,-1) gives -90 and then
		// 270; a zero vector gives 0.
		if ( angle < 0 ) {

			angle = 360 + angle;
		}

		return angle;
	}

	/// <summary>
	/// Angle of the direction from this point to to, so (0,0) toward (0,1) gives 90.
	/// </summary>
	public static float Angle( this Vector2 thisVector, Vector2 to )
	{
		var aim = thisVector.DirectionVector ( to );
		
		return aim.Angle ();
	}

	/// <summary>
	/// Euclidean distance returned as a double, e.g. (0,0) to (3,4) gives 5.
	/// </summary>
	public static double Distance( this Vector2 thisVector, Vector2 destination )
	{
		Vector2 temp = destination - thisVector;
		
		return System.Math.Sqrt( temp.x * temp.x + temp.y * temp.y );
	}
	
	public static void Log( this Vector2 thisVector )
	{
		Debug.Log( thisVector );
	}

	public static void Log( this Vector2 thisVector, string tag )
	{
		Debug.Log( tag + thisVector.ToString() );
	}
}

public class XVector2Helper
{
	public static Vector2 Create()
	{
		return Create ( 0, 0 );
	}

	public static Vector2 Create( float x, float y )
	{
		var ret = new Vector2 ();
		ret.Set( x, y );
		return ret;
	}

	public static Vector2 Create( float value )
	{
		return Create ( value, value );
	}
	

}

/// <summary>
/// Reference type, so assigning one variable to another shares the same instance; Duplicate gives
/// an independent copy.
/// </summary>
public class XVector2Int : IXMemoryStream
{
	public int x;
	public int y;
	
	public XVector2Int()
	{
		this.x = 0;
		this.y = 0;
	}

	public XVector2Int( int x, int y )
	{
		this.x = x;
		this.y = y;
	}

	/// <summary>
	/// Gets the width.
	/// </summary>
	/// <value>Duplicated x for readability</value>
	public int width{
		get{
			return x;
		}
	}

	/// <summary>
	/// Gets the height.
	/// </summary>
	/// <value>duplicated y for readability</value>
	public int height{
		get{
			return y;
		}
	}

	public XVector2Int Duplicate()
	{
		return new XVector2Int ( x, y );
	}
	
	/// <summary>
	/// Value equality through operator==; a null or non-XVector2Int argument makes the cast or the
	/// field access throw, which is caught and returned as false.
	/// </summary>
	public override bool Equals(object o)
	{
		try {
			
			return this == (XVector2Int)o;
			
		}catch{
			
			return false;
		}
	}
	
	/// <summary>
	/// Equal coordinates always give equal hashes, as Equals requires; different pairs with the
	/// same sum, such as (1,2) and (2,1), share a hash.
	/// </summary>
	public override int GetHashCode()
	{
		return x + y;
	}
	
	public override string ToString ()
	{
		string returnVariable = string.Empty;
		
		returnVariable = returnVariable.Append( "( " );
		returnVariable = returnVariable.Append( x.ToString() );
		returnVariable = returnVariable.Append( " , " );
		returnVariable = returnVariable.Append( y.ToString() );
		returnVariable = returnVariable.Append( " )" );
			
		return returnVariable;
	}

	/// <summary>
	/// Squares are computed in int before widening to double, so the result is exact only while
	/// each squared difference fits in int; e.g. (1,1) to (4,5) gives sqrt(9+16) = 5.
	/// </summary>
	public double Distance( XVector2Int destination )
	{
		int xDifference = this.x - destination.x;
		int yDifference = this.y - destination.y;
		
		double squaredDistance = xDifference * xDifference + yDifference * yDifference;
		
		return System.Math.Sqrt( squaredDistance );
	}

	#region IXMemoryStream implementation

	/// <summary>
	/// Writes x then y; ReadFrom must read in the same order, so changing one needs the matching
	/// change in the other and makes data written earlier unreadable.
	/// </summary>
	public void WriteTo (XMemoryStream memoryStream)
	{
		memoryStream.Write ( x );
		memoryStream.Write ( y );
	}

	public void ReadFrom (XMemoryStream memoryStream)
	{
		this.x = memoryStream.ReadInt ();
		this.y = memoryStream.ReadInt ();
	}

	#endregion
	
	#region Operators
	
	/// <summary>
	/// Both operators return new instances and leave the operands unchanged.
	/// </summary>
	public static XVector2Int operator+ ( XVector2Int a, XVector2Int b )
	{
		return new XVector2Int ( a.x + b.x,
		                         a.y + b.y );
	}
	
	public static XVector2Int operator- ( XVector2Int a, XVector2Int b )
	{
		return new XVector2Int ( a.x - b.x,
		                         a.y - b.y );
	}
	
	/// <summary>
	/// Compares coordinates rather than references; a null operand makes the field access throw.
	/// </summary>
	public static bool operator== ( XVector2Int a, XVector2Int b )
	{
		return a.x == b.x && a.y == b.y;
	}
	
	public static bool operator!= ( XVector2Int a, XVector2Int b )
	{
		return !( a == b );
	}
	
	#endregion
}

public static class XVector3Extension
{
	public static Vector3 DirectionVector( this Vector3 thisVector, Vector3 to )
	{
		return ( to - thisVector ).normalized;
	}
	
	/// <summary>
	/// The implicit Vector3-to-Vector2 conversion drops z.
	/// </summary>
	public static Vector2 ToVector2( this Vector3 thisVector )
	{
		return thisVector;
	}
	
	public static Vector3 Clone( this Vector3 thisVector )
	{
		return XVector3Helper.Create ( thisVector );
	}
	
	public static Vector3 Move( this Vector3 thisVector, float moveX, float moveY, float moveZ )
	{
		return XVector3Helper.Create( thisVector.x + moveX, thisVector.y + moveY, thisVector.z + moveZ );
	}

	public static Vector3 MoveX( this Vector3 vector, float value )
	{
		Vector3 temp = vector;
		temp.x += value;
		return temp;
	}
	
	public static Vector3 MoveY( this Vector3 vector, float value )
	{
		Vector3 temp = vector;
		temp.y += value;
		return temp;
	}
	
	public static Vector3 MoveZ( this Vector3 vector, float value )
	{
		Vector3 temp = vector;
		temp.z += value;
		return temp;
	}
	
	/// <summary>
	/// Moves the point into pivot-relative space, rotates it there and moves it back; e.g. (1,0,0)
	/// around the origin with Euler (0,0,90) ends near (0,1,0).
	/// </summary>
	public static Vector3 RotateAroundPivot( this Vector3 Point, Vector3 Pivot, Quaternion Angle ) 
	{
		return Angle * ( Point - Pivot ) + Pivot;
	}
	
	public static Vector3 RotateAroundPivot( this Vector3 Point, Vector3 Pivot, Vector3 Euler ) 
	{
		return Point.RotateAroundPivot( Pivot, Quaternion.Euler ( Euler ) );
	}
		
	/// <summary>
	/// Only the transform's position orbits the pivot; its own rotation is left unchanged.
	/// </summary>
	public static void RotateAroundPivot( this Transform Me, Vector3 Pivot, Quaternion Angle ) 
	{
		Me.position = Me.position.RotateAroundPivot( Pivot, Angle );
	}
	
	public static void RotateAroundPivot( this Transform Me, Vector3 Pivot, Vector3 Euler ) 
	{
		Me.position = Me.position.RotateAroundPivot( Pivot, Quaternion.Euler ( Euler ) );
	}
	
	public static void Log( this Vector3 thisVector )
	{
		Debug.Log( thisVector );
	}
	
	public static void Log( this Vector3 thisVector, string tag )
	{
		Debug.Log( tag + thisVector.ToString() );
	}
}

public class XVector3Helper
{
	/// <summary>
	/// Unlike XVector2Helper.Create(), the no-argument form yields (1,1,1), not zero.
	/// </summary>
	public static Vector3 Create()
	{
		return Create ( 1, 1, 1 );
	}
	public static Vector3 Create( float x, float y, float z )
	{
		var ret = new Vector3 ();
		ret.Set( x, y, z );
		return ret;
	}
	
	public static Vector3 Create( Vector3 vector )
	{
		return Create ( vector.x, vector.y, vector.z );
	}

	public static Vector3 Create( float value )
	{
		return Create ( value, value, value );
	}
}

/// <summary>
/// Current refers to the most recently awakened instance and is null until one wakes.
/// </summary>
public class XLibraryResourceHoler : XMonoObject
{
	public static XLibraryResourceHoler Current;
	public Sprite whiteImage;
	public Sprite whiteLine;

	protected override void OnAwake ()
	{
		base.OnAwake ();
		Current = this;
	}
}
