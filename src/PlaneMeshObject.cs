using UnityEngine;

/// <summary>
/// A flat mesh drawn in one colour: the colour of its renderer's material.
/// </summary>
[RequireComponent(typeof(MeshRenderer))]
public class PlaneMeshObject : MonoBehaviour
{
    public Color color
    {
        get { return GetComponent<Renderer>().material.color; }
        set { GetComponent<Renderer>().material.color = value; }
    }
}
