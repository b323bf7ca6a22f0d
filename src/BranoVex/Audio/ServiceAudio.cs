/*
 * Plays and stops the game's sounds on three AudioSources found under a tagged scene object,
 * choosing clips through the localization manager by key. Sources are looked up lazily on first
 * use and then cached. The on/off sound setting lives in PlayerPrefs; Initialize reapplies it to
 * all source volumes, copies it into the shared setting data and subscribes to that data's
 * updates, so later toggles there flow back into PlayerPrefs and the volumes.
 */
using CmnTools.Suice;
using BranoVex.Interface.Views;
using BranoVex.Localization;
using BranoVex.Setting;
using BranoVex.Util.Precondition;
using UnityEngine;

namespace BranoVex.Audio {
	[Singleton]
	public class ServiceAudio : InitializeDependency, IServiceAudio
	{
		/// <summary>
		/// Stored in PlayerPrefs and reused directly as source volume, so on means full volume 1
		/// and off means 0.
		/// </summary>
		private const int ON = 1;
		private const int OFF = 0;

		private const string PLAYER_PREF_SOUND = "SoundSetting";
		private const string TAG_AUDIO = "Audio";
		private const string AUDIO_FOREGROUND = "SoundFront";
		private const string AUDIO_MIDDLEGROUND = "SoundMiddle";
		private const string AUDIO_BACKGROUND = "SoundBack";
		
		private Transform _audioRoot;
		private AudioSource _foreground;
		private AudioSource _middle;
		private AudioSource _background;

		private readonly DataCommonSetting dataSetting;
		private readonly ILocalizationManager localizationManager;
		

		[Inject]
		public ServiceAudio( DataCommonSetting dataSetting, ILocalizationManager localizationManager )
		{
			this.dataSetting = dataSetting;
			this.localizationManager = localizationManager;
		}

		private enum AudioPosition
		{
			FOREGROUND, MIDDLE, BACKGROUND
		}

		private Transform AudioRoot
		{
			get
			{
				// Found by tag on first access and cached; the lookup expects an object tagged
				// Audio in the scene.
				return _audioRoot ?? ( _audioRoot = GameObject.FindGameObjectWithTag( TAG_AUDIO ).transform );
			}
		}
		
		private AudioSource Foreground
		{
			get
			{
				// Child lookup by name under the audio root, cached after the first call; Middle
				// and Background follow the same pattern.
				return _foreground ?? ( _foreground = AudioRoot.FindChild( AUDIO_FOREGROUND ).GetComponent<AudioSource>() );
			}
		}
		
		private AudioSource Middle
		{
			get
			{
				return _middle ?? ( _middle = AudioRoot.FindChild( AUDIO_MIDDLEGROUND ).GetComponent<AudioSource>() );
			}
		}
		
		private AudioSource Background
		{
			get
			{
				return _background ?? ( _background = AudioRoot.FindChild( AUDIO_BACKGROUND ).GetComponent<AudioSource>() );
			}
		}

		public bool IsSoundOn
		{
			get
			{
				// A missing key counts as on, so a fresh install starts with sound enabled.
				return PlayerPrefs.GetInt( PLAYER_PREF_SOUND, ON ) == ON;
			}
			private set
			{
				// Writing the setting also pushes the same 0 or 1 to every source's volume.
				PlayerPrefs.SetInt( PLAYER_PREF_SOUND, value ? ON : OFF );
				Foreground.volume = value ? ON : OFF;
				Background.volume = value ? ON : OFF;
				Middle.volume = value ? ON : OFF;
			}
		}

		public void Initialize()
		{
			// Self-assignment runs the setter, pushing the stored value (on by default) onto the
			// three sources.
			IsSoundOn = IsSoundOn;
			dataSetting.SoundData.Data = IsSoundOn;
			// From here on, changes to the shared sound data are written through the private
			// setter.
			dataSetting.SoundData.OnUpdatedEvent += HandleOnUpdatedEvent;
		}

		public void PlayThemeMusic()
		{
			PlaySound( AudioPosition.BACKGROUND, GameDataKey.AudioTheme, false, true );
		}

		public void StopThemeMusic()
		{
			StopSound( GameDataKey.AudioTheme );
		}
		
		public void PlayDealCardSound()
		{
			// Deal and select share the select-card clip; dealing plays it as a one-shot so rapid
			// deals overlap rather than restart.
			PlaySound( AudioPosition.FOREGROUND, GameDataKey.AudioSelectCard, true );
		}
		
		public void PlaySelectCardSound()
		{
			PlaySound( AudioPosition.FOREGROUND, GameDataKey.AudioSelectCard );
		}
		
		public void PlayTurnStartSound()
		{
			PlaySound( AudioPosition.FOREGROUND, GameDataKey.AudioPlayerTurn );
		}

		public void PlayTimerSound()
		{
			PlaySound( AudioPosition.MIDDLE, GameDataKey.AudioTimer );
		}

		public void StopTimerSound()
		{
			StopSound( GameDataKey.AudioTimer );
		}

		private void HandleOnUpdatedEvent( bool isSoundOn )
		{
			IsSoundOn = isSoundOn;
		}

		private void StopSound( GameDataKey audioKey )
		{
			var audioClip = localizationManager.GetLocalizedAudioClip( audioKey );

			// Stops only the first source whose current clip matches; one-shot plays leave a
			// source's clip unchanged, so they are not matched here.
			if ( Foreground.clip == audioClip )
			{
				Foreground.Stop();
			}
			else if( Middle.clip == audioClip )
			{
				Middle.Stop();
			}
			else if( Background.clip == audioClip )
			{
				Background.Stop();
			}
		}
		

		private void PlaySound( AudioPosition audioPosition, GameDataKey audioKey, bool oneShot = false, bool loop = false )
		{
			// Foreground is the default, so any position not named in the switch plays in front.
			var audioSource = Foreground;
			var audioClip = localizationManager.GetLocalizedAudioClip( audioKey );

			switch( audioPosition )
			{
			case AudioPosition.MIDDLE:
				audioSource = Middle;
				break;
			case AudioPosition.BACKGROUND:
				audioSource = Background;
				break;
			}

			if ( oneShot )
			{
				audioSource.PlayOneShot( audioClip );
			}
			else
			{
				// Looped or single plays replace the source's clip and restart it, cutting off
				// whatever that source was playing.
				audioSource.loop = loop;
				audioSource.clip = audioClip;
				audioSource.Play();
			}
		}
	}
}
