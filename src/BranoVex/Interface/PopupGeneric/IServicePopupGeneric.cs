/*
 * Declares a service that raises ShowPopupEvent with a GenericPopupInfo and a Texture.
 * ImplementedBy names ServicePopupGeneric.
 */
using System;
using CmnTools.Suice;
using Calleza.Packets;
using UnityEngine;

namespace BranoVex.Interface.PopupGeneric
{
    [ImplementedBy(typeof(ServicePopupGeneric))]
    public interface IServicePopupGeneric
    {
        event Action<GenericPopupInfo, Texture> ShowPopupEvent;
    }
}
