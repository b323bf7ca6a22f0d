using Rummy.StaticData;
using Xunit;

namespace Rummy.Tests.Core
{
	[Collection("Engine")]
	public class StaticDataTests
	{
		[Fact]
		public void ShippedStaticDataIsReadThroughStaticDataLoader()
		{
			StaticDataLoader loader = new StaticDataLoader();
			loader.Initialize();
			var data = loader.DATA;

			Assert.Equal(20, data.LvlUpData.MaxLevel);
			Assert.Equal(20, data.LvlUpData.Temp.Count);
			Assert.Equal("Beginner", data.LvlUpData.GetLevelRank(1));
			Assert.Equal(500, data.LvlUpData.GetNextLevelExp(1));

			TableTemplate pool = data.TableData.PrivateTables[4];
			Assert.Equal(GameType.POOL_101, pool.GameType);
			Assert.Equal(GameVariant.THIRTEEN, pool.GameVariant);
			Assert.True(pool.Enabled);
			Assert.Equal(0.15f, pool.RakePercentage);
			Assert.Equal(30000, pool.TurnTime);

			Assert.Equal(8, data.AvatarData.Avatars.Count);
			Assert.Equal(Gender.FEMALE, data.AvatarData.Avatars[1].Gender);
			Assert.Equal("Priya", data.AvatarData.Avatars[1].Name);
		}
	}
}
