/*
 * Opens the rating page or asks for a later reminder; the implementing type is ServiceUniRate.
 */
using CmnTools.Suice;
using BranoVex.Unirate;

namespace BranoVex.Rate
{
    [ImplementedBy(typeof(ServiceUniRate))]
    public interface IServiceRate
    {
        void OpenRatePage();

        void RemindLater();
    }
}
