/*
 * Bound to ServiceAudio; IsSoundOn reports state, theme music and timer sound have play/stop
 * pairs, other sounds only a play call.
 */
using CmnTools.Suice;
namespace BranoVex.Audio
{
	[ImplementedBy(typeof(ServiceAudio))]
	public interface IServiceAudio
	{
		bool IsSoundOn
		{
			get;
		}

		void PlayThemeMusic();
		void StopThemeMusic();
		void PlayDealCardSound();
		void PlaySelectCardSound();
		void PlayTurnStartSound();
		void PlayTimerSound();
		void StopTimerSound();
	}
}
