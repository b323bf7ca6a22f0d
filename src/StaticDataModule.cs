/*
 * Injection module that provides one StaticData singleton, loaded synchronously from Resources
 * when the provider runs. Configure binds nothing else.
 */
using CmnTools.Suice;
using Rummy.StaticData;

public class StaticDataModule : AbstractModule
{
    [Provides(Scope.SINGLETON)]
    public StaticData ProvidesStaticDataLoader()
    {
        StaticDataLoader staticData = new StaticDataLoader();
        staticData.Initialize();

        return staticData.DATA;
    }

    public override void Configure()
    {
    }
}
