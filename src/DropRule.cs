/*
 * Holds a drop rule as three integers; two rules are equal only when all three match, and never
 * equal to null.
 */
using System;

public class DropRule : IEquatable<DropRule>
{
	public int Goal {get; set;}
	public int Type {get; set;}
	public int Item {get; set;}

	public bool Equals(DropRule other)
	{
		return other != null && this.Goal == other.Goal && this.Type == other.Type && this.Item == other.Item;
	}
}
