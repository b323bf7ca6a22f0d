/*
 * Only OTHER exists, with value 0; IServiceFacebook uses this type in PostFeed and
 * OnSuccessfulWallPost.
 */
namespace BranoVex.SocialPlatforms.Facebook
{
    public enum FacebookPostType
    {
        OTHER
    }
}
