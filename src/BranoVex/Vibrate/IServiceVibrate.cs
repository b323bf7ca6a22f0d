/*
 * Reads whether vibration is on and triggers a vibration; the implementing type is ServiceVibrate.
 */
using CmnTools.Suice;

namespace BranoVex.Vibrate
{
    [ImplementedBy(typeof(ServiceVibrate))]
    public interface IServiceVibrate
    {
        bool IsVibrateOn { get; }

        void Vibrate();
    }
}
