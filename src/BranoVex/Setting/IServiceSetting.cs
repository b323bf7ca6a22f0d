/*
 * Exposes chat, sound and vibrate switches that can be read and set, and push and activity flags
 * that can only be read; the implementing type is ServiceSetting.
 */
using CmnTools.Suice;
using BranoVex.Network;

namespace BranoVex.Setting
{
    [ImplementedBy(typeof(ServiceSetting))]
    public interface IServiceSetting
    {
        bool IsChatOn { get; set; }
        bool IsSoundOn { get; set; }
        bool IsVibrateOn { get; set; }

        bool IsPushOn { get; }
        bool IsActivityOn { get; }
    }
}
