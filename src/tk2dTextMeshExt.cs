/// <summary>
/// Shows values on tk2d text meshes.
/// </summary>
public static class tk2dTextMeshExt
{
    /// <summary>
    /// Shows the value's text (empty for null) and rebuilds the mesh.
    /// </summary>
    public static void From<T>(this tk2dTextMesh mesh, T value)
    {
        mesh.text = value == null ? "" : value.ToString();
        mesh.Commit();
    }
}
