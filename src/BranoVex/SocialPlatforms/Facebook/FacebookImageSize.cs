/*
 * Sizes carry explicit values, so casting MEDIUM to int gives 100.
 */
namespace BranoVex.SocialPlatforms.Facebook
{
    public enum FacebookImageSize
    {
        SMALL = 50,
        MEDIUM = 100,
        LARGE = 200
    }
}
