/*
 * Extends the button element contract with a selected state that can be read and written.
 */
namespace BranoVex.Interface.Element
{
    public interface IElementCheckbox : IElementButton
    {
        bool IsSelected { get; set; }
    }
}
