/*
 * Injection module that binds IGameCenterService to DefaultGameCenterService as one shared
 * singleton.
 */
using CmnTools.Suice;
using BranoVex.SocialPlatforms.GameCenter;
using UnityEngine;



namespace BranoVex.SocialPlatforms
{
	public class SocialServicesModule : AbstractModule
	{
		public override void Configure ()
		{
			Bind <IGameCenterService>().To <DefaultGameCenterService>().In (Scope.SINGLETON);
		}
	}
}
