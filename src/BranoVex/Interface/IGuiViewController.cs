/*
 * Declares the common view controller contract. It covers the enabled state, the view layer, a
 * view name typed as Enum, and interface layer data. It also covers enable and disable event
 * registration, optionally one-time, plus disable and destroy calls.
 */
using System;
using BranoVex.Data;

namespace BranoVex.Interface
{
    public interface IGuiViewController
    {
        bool Enabled { get; }
        int ViewLayer { get; }

        Enum GetViewName();

        DataContainer<InterfaceLayer> InterfaceLayerData { get; }

        void RegisterEnabledEvent(Action onEnableCallback, bool oneTimeOnly = false);
        void RegisterDisabledEvent(Action onDisableCallback, bool oneTimeOnly = false);

        void Disable();

        void Destroy();
    }
}
