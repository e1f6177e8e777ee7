/// <summary>
/// Data holder for a user's id, first and last name, and a nested picture record with its URL and
/// silhouette flag, shaped like a JSON response decoded field by field.
/// </summary>
public class MyInfo
{
    public string id;
	public string first_name;
    public string last_name;
    public Picture picture;
    
    public class Picture
    {
        public PictureInfo data;        
        public class PictureInfo
        {
            public string url;
            public bool is_silhouette;
            /// <summary>
            /// Read-only alias for is_silhouette.
            /// </summary>
            public bool isSilhouette { get { return this.is_silhouette; } }
        }
    }
}
