/*
 * Wraps a Facebook profile result as IFacebookUserInfo. The constructor parses the string id into
 * a long and keeps the access token it is given. The name, gender, username and email properties
 * read straight from the stored result.
 */
namespace BranoVex.SocialPlatforms.Facebook.P31
{
	public class P31FacebookUserInfo : IFacebookUserInfo
	{
		private readonly FacebookMeResult meResult;

		public P31FacebookUserInfo (FacebookMeResult meResult, string accessToken) {
			this.meResult = meResult;
			Id = long.Parse (this.meResult.id);
			AccessToken = accessToken;
		}

		public long Id{ get; private set; }

		public string AccessToken{ get; private set; }

		public string Name
		{
			get{ return meResult.name;}
		}

		public string FirstName
		{
			get{ return meResult.first_name;}
		}

		public string LastName
		{
			get{ return meResult.last_name;}
		}

		public string Username
		{
			get{ return meResult.username;}
		}

		public string Gender
		{
			get{ return meResult.gender;}
		}

		public string Email
		{
			get{ return meResult.email;}
		}
	}
}
