// Stand-in for the minimap package's marker script (sold outside any registry): no minimap is drawn
// here; Size is the marker's size.
using UnityEngine;

public class bl_MiniMapItem : MonoBehaviour
{
    public float Size = 10;
}
