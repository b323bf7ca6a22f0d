/*
 * Declares an on/off switch that is set by a bool and reports updates through a bool callback.
 */
using System;

namespace BranoVex.Interface.Element
{
    public interface IElementSwitch : IGuiElement
    {
        Action<bool> OnUpdatedEvent { get; set; }

        void SetSwitch(bool on);
    }
}
