using UnityEngine;

/// <summary>
/// The base of the list items that BMPool hands out and takes back (calendar days, store rows).
/// </summary>
public class BMRecycler : MonoBehaviour
{
}
