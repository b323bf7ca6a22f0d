/*
 * Element identifiers for the daily reward popup. DynamicDay0 to DynamicDay5 take values 0 to 5,
 * so casting an int from 0 to 5, such as 3, yields the matching entry, here DynamicDay3.
 */
namespace BranoVex.Interface.Views
{
    public enum ElementsViewCommonPopupDailyReward
    {
        DynamicDay0,
        DynamicDay1,
        DynamicDay2,
        DynamicDay3,
        DynamicDay4,
        DynamicDay5,
        ElementButtonCancel,
        ElementButtonTint,
        ElementLabelChipsAwarded,
        ElementLabelDays,
        ElementLabelTomorrowReward
    }
}
