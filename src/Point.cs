/*
 * Holds integer or generic X/Y pairs with setters and a readable ToString such as [X=1; Y=2].
 */
using UnityEngine;



public class Point{
	public Point()
		:this(0,0)
	{
	}

	public Point(int x, int y) {
		X = x;
		Y = y;
	}

	public int X {get;set;}
	public int Y {get;set;}

	public void Set(int x, int y)
	{
		X = x;
		Y = y;
	}

	/// <summary>
	/// Overloads rather than overrides object.Equals, so == and collections still compare by
	/// reference; a null other throws.
	/// </summary>
	public bool Equals(Point other)
    {
		return ((X == other.X) && (Y == other.Y));
	}
	
	public override string ToString()
	{
		return string.Format("[X={0}; Y={1}]", X, Y);
	}
}

public class Point<T>{

	public Point(T x, T y) {
		X = x;
		Y = y;
	}
	
	public T X {get;set;}
	public T Y {get;set;}

	public void Set(T x, T y)
	{
		X = x;
		Y = y;
	}

	public override string ToString()
	{
		// A null X or Y throws here.
		return string.Format("[X={0}; Y={1}]", X.ToString(), Y.ToString());
	}
}
