/*
 * Registers LeanTweenFactory as the implementation injected wherever ITweenFactory is requested.
 */
using CmnTools.Suice;

namespace BranoVex.Animation.Tween.LeanTween
{
    public class LeanTweenModule : AbstractModule
    {
        public override void Configure()
        {
            Bind<ITweenFactory>().To<LeanTweenFactory>();
        }
    }
}
