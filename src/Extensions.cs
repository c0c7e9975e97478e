using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public static class Extensions
{
	/// <summary>
	/// The direct children, in order.
	/// </summary>
	public static Transform[] Childs(this Transform transform)
	{
		Transform[] childs = new Transform[transform.childCount];
		for (int i = 0; i < childs.Length; i++)
		{
			childs[i] = transform.GetChild(i);
		}
		return childs;
	}

	/// <summary>
	/// A random element, or the default value when there is none.
	/// </summary>
	public static T RandomItem<T>(this T[] array)
	{
		if (array == null || array.Length == 0)
		{
			return default(T);
		}
		return array[Random.Range(0, array.Length)];
	}

	public static T RandomItem<T>(this List<T> list)
	{
		if (list == null || list.Count == 0)
		{
			return default(T);
		}
		return list[Random.Range(0, list.Count)];
	}

	/// <summary>
	/// Moves x and z each by a random amount within radius.
	/// </summary>
	public static Vector3 RandomizeXZ(this Vector3 vector, float radius)
	{
		return new Vector3(vector.x + Random.Range(-radius, radius), vector.y, vector.z + Random.Range(-radius, radius));
	}

	/// <summary>
	/// x and z of this vector with the y of other.
	/// </summary>
	public static Vector3 XZ(this Vector3 vector, Vector3 other)
	{
		return new Vector3(vector.x, other.y, vector.z);
	}

	/// <summary>
	/// Reads back a Vector3 written by ToString, such as "(12.35, 0, -7.891)".
	/// </summary>
	public static Vector3 Vector3FromString(this string text)
	{
		string[] parts = text.Trim().TrimStart('(').TrimEnd(')').Split(',');
		return new Vector3(
			float.Parse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture),
			float.Parse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture),
			float.Parse(parts[2], NumberStyles.Float, CultureInfo.InvariantCulture));
	}
}
