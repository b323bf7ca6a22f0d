namespace BranoVex.SocialPlatforms.Facebook
{
    /// <summary>
    /// Open Graph actions; the member name is the action in the graph path. The client publishes
    /// none yet, so there are no members.
    /// </summary>
    public enum FbOpenGraphActionType
    {
    }
}
