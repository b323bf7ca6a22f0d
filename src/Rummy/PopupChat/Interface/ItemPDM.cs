/*
 * Pool of PDM items for the chat popup: all behaviour comes from PoolManagerPDM, with the injected
 * services passed straight through, and this class only names the pooled item tag.
 */
using CmnTools.Suice;
using BranoVex.Animation.Tween;
using BranoVex.Chat;
using BranoVex.Data;
using BranoVex.Interface;
using BranoVex.Interface.Common.PopupChat;

namespace Rummy.PopupChat.Interface
{
    [Singleton]
    public class ItemPDM : PoolManagerPDM
    {
        private const string TAG = "PooledPDM";

        [Inject]
        public ItemPDM(IGuiService guiService,
                       IServiceChat serviceChat,
                       IMappedGameDataManager mappedGameDataManager,
                       ITweenFactory tweenFactory)
            : base(guiService, serviceChat, mappedGameDataManager, tweenFactory)
        {
        }

        //PoolManagerPDM implemented abstract methods
        protected override string GetPooledItemTag()
        {
            // Returns the fixed TAG constant, so the pool always reports the same tag.
            return TAG;
        }
    }
}
