using UnityEngine;

/// <summary>
/// On an item button: the index of its item in GravityController's items and itemPoints.
/// </summary>
public class ItemSelector : MonoBehaviour {

	public int itemIndex;
}
