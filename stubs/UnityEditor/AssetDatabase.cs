// Stand-in for the Unity editor's AssetDatabase (engine, not rebuilt): the editor takes in files written under Assets.
namespace UnityEditor
{
    public static class AssetDatabase
    {
        public static void Refresh()
        {
            UnityEngine.Debug.Log("AssetDatabase.Refresh");
        }
    }
}
