/*
 * Extends the label contract with a set of game-data keys that can be added, removed and cycled
 * through.
 */
using BranoVex.Interface.Views;

namespace BranoVex.Interface.Element
{
    public interface IElementLabelCycle : IElementLabel
    {
        void AddKey(GameDataKey key);
        void RemoveKey(GameDataKey key);
        void StartCyclingLabels();
    }
}
