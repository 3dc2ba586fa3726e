using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a short text, such as the hit text, at a location in the level.
/// </summary>
public class FloatingTextController : MonoBehaviour {

	public static void CreateFloatingText(string text, Transform location)
	{
		GameObject instance = new GameObject ("FloatingText");
		instance.AddComponent<Text> ().text = text;
		instance.transform.position = location.position;
	}
}
