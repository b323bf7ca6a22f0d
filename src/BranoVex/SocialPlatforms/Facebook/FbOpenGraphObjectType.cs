namespace BranoVex.SocialPlatforms.Facebook
{
    /// <summary>
    /// Open Graph object types; the member name keys the object page. The client publishes none
    /// yet, so there are no members.
    /// </summary>
    public enum FbOpenGraphObjectType
    {
    }
}
