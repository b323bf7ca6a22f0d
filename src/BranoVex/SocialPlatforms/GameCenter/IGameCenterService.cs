namespace BranoVex.SocialPlatforms.GameCenter
{
	/// <summary>
	/// Game Center login, which adds the signature of its authentication to the social service.
	/// </summary>
	public interface IGameCenterService : IUnitySocialService
	{
		string AuthSignature { get; }
	}
}
