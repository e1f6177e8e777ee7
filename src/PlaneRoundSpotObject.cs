/// <summary>
/// A plane mesh with a round spot, coloured as a plane mesh is.
/// </summary>
public class PlaneRoundSpotObject : PlaneMeshObject
{
}
