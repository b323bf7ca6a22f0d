/*
 * Read-only Facebook user profile: a long Id, the access token, and strings for the names,
 * username, gender and email.
 */
namespace BranoVex.SocialPlatforms.Facebook
{
    public interface IFacebookUserInfo
    {
        long Id { get; }
        string AccessToken { get; }
        string Name { get; }
        string FirstName { get; }
        string LastName { get; }

        string Username { get; }
        string Gender { get; }
        string Email { get; }
    }
}
