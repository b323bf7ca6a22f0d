/*
 * Lobby request parts valued 0 to 5; the title is a mapped label at 5 rather than an element
 * label.
 */
using UnityEngine;

namespace Rummy.Interface.Views
{
    public enum ElementsDynamicLobbyGameRequest
    {
        ElementButtonRequestAccept = 0,
        ElementButtonRequestCancel = 1,
        ElementLabelRequestName = 2,
        ElementRequestImage = 3,
        ElementRequestTime = 4,
        MappedLabelTitle = 5
    }
}
