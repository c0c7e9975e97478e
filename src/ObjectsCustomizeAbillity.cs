using UnityEngine;

/// <summary>
/// Applies a skin by showing only the selected one of its variant objects.
/// </summary>
public class ObjectsCustomizeAbillity : CustomizeAbillity 
{
	public GameObject[] objects;

	protected override void Set ()
	{
		base.Set ();
		for(int i=0;i<objects.Length;i++)
		{
			objects[i].SetActive(i==selected);
		}
	}
}
