/*
 * Bound to ServiceImage; textures come back through Action<Texture> callbacks, and facebookId
 * defaults to 0.
 */
using System;
using CmnTools.Suice;
using UnityEngine;
namespace BranoVex.Image
{
	[ImplementedBy(typeof(ServiceImage))]
	public interface IServiceImage
	{
		void GetMyProfileImage(Action<Texture> target);
		void GetGamePlayerProfileImage(Action<Texture> target, long facebookId = 0L);
	}
}
