// Stand-in for the game's server: one client connection. It answers the account, lobby, social
// and shop packets itself and passes the table packets to the player's table.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text.Json;
using BranoVex.Auth;
using BranoVex.ClientActions;
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Notification;
using BranoVex.Purchase;
using BranoVex.Sales;
using BranoVex.State;
using Calleza.Packets;

namespace GameServer
{
    class Session
    {
        static readonly int[] DailyBonus = { 1000, 2000, 3000, 4000, 5000, 7500 };

        readonly Server server;
        readonly TcpClient client;
        readonly NetworkStream stream;
        public readonly int No;
        public PlayerRecord Player;
        public bool Closed;

        public Session(Server server, TcpClient client, int no)
        {
            this.server = server;
            this.client = client;
            stream = client.GetStream();
            // A client that stops reading must not hold up the others.
            client.SendTimeout = 5000;
            No = no;
        }

        Store Store
        {
            get { return server.Store; }
        }

        Settings Settings
        {
            get { return server.Settings; }
        }

        public override string ToString()
        {
            return "#" + No + (Player == null ? "" : " " + Player.Name + " (" + Player.Id + ")");
        }

        // ---------------------------------------------------------------- connection

        public void OnConnected()
        {
            Server.Log("#" + No + " connected from " + client.Client.RemoteEndPoint);
            Send(new SM_INIT
            {
                serverTime = Server.NowMs,
                versions = Enum.GetValues(typeof(ClientSource)).Cast<ClientSource>()
                    .Where(s => !s.ToString().StartsWith("RESERVED"))
                    .Select(s => new ClientVersionHolder { clientSource = s, minVersion = Settings.MinVersion, latestVersion = Settings.LatestVersion })
                    .ToArray()
            });
        }

        public void ReadLoop()
        {
            var head = new byte[2];
            try
            {
                while (ReadFully(head))
                {
                    var body = new byte[(head[0] << 8 | head[1]) - 2];
                    if (!ReadFully(body))
                    {
                        break;
                    }
                    server.Run(() => Receive(body));
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            server.Run(OnDisconnected);
        }

        bool ReadFully(byte[] bytes)
        {
            int read = 0;
            while (read < bytes.Length)
            {
                int count = stream.Read(bytes, read, bytes.Length - read);
                if (count == 0)
                {
                    return false;
                }
                read += count;
            }
            return true;
        }

        void Receive(byte[] body)
        {
            if (Closed)
            {
                return;
            }
            Packet packet = server.Wire.Read(body);
            if (packet == null)
            {
                Server.Log("#" + No + " <- unknown packet id " + (body[0] << 8 | body[1]));
                return;
            }
            Server.Log("#" + No + " <- " + server.Wire.IdOf(packet) + " " + packet.GetType().Name);
            Handle(packet);
        }

        public void Send(Packet packet)
        {
            if (Closed)
            {
                return;
            }
            byte[] frame = server.Wire.Frame(packet);
            Server.Log("#" + No + " -> " + server.Wire.IdOf(packet) + " " + packet.GetType().Name);
            try
            {
                stream.Write(frame, 0, frame.Length);
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException)
            {
                Close();
            }
        }

        /// <summary>Ends the connection after what was sent has gone out.</summary>
        public void Close()
        {
            if (!Closed)
            {
                Closed = true;
                try
                {
                    client.Client.Shutdown(SocketShutdown.Send);
                }
                catch (SocketException)
                {
                }
                server.Later(1000, client.Close);
            }
        }

        /// <summary>Ends the connection at once, as a lost network would.</summary>
        public void Drop()
        {
            Closed = true;
            client.Close();
        }

        void OnDisconnected()
        {
            Close();
            if (!server.Sessions.Remove(this))
            {
                return;
            }
            Server.Log("#" + No + " disconnected");
            if (Player != null && server.SessionOf(Player) == null)
            {
                Player.Online = false;
                server.TellFriends(Player);
                Store.Save();
            }
        }

        // ---------------------------------------------------------------- dispatch

        void Handle(Packet packet)
        {
            switch (packet)
            {
                case CM_FACEBOOK_AUTH facebookAuth:
                    FacebookLogin(facebookAuth);
                    return;
                case CM_DEVICE_AUTH deviceAuth:
                    DeviceLogin(deviceAuth);
                    return;
                case PONG _:
                    return;
            }
            if (Player == null)
            {
                Server.Log("#" + No + " not authenticated, ignored");
                return;
            }
            switch (packet)
            {
                case CM_MATCH_INTO_GAME match:
                    Table.Match(server, this, match.gameType);
                    break;
                case CM_PROFILE_REQUEST profile:
                    SendProfile(profile.uniqueId);
                    break;
                case CM_REQUEST_LEADERBOARD leaderboard:
                    SendLeaderboard(leaderboard.groupId, leaderboard.rankingId);
                    break;
                case CM_SEND_FRIEND_INVITATION invitation:
                    InviteFriend(invitation.invitedId);
                    break;
                case CM_FRIEND_INVITATION_RESPONSE response:
                    AnswerFriendRequest(response.inviterId, response.accept);
                    break;
                case CM_REMOVE_FRIEND remove:
                    RemoveFriend(remove.friendId);
                    break;
                case CM_TABLE_INVITATION_RESPONSE tableResponse:
                    Table.AnswerInvitation(server, this, tableResponse.gameRequest, tableResponse.accepted);
                    break;
                case CM_FB_INVITES_REQUEST fbInvites:
                    RewardFacebookInvites(fbInvites.invitedFbFriendIds);
                    break;
                case CM_GOOGLE_APP_PURCHASE purchase:
                    AnswerPurchase(purchase.signedData);
                    break;
                case CM_COLLECT_TREASURE_CHEST _:
                    CollectTreasureChest();
                    break;
                case CM_REGISTER_DEVICE_PUSH_NOTIFICATION _:
                    break;
                default:
                    Table table = server.TableOf(Player);
                    if (table != null)
                    {
                        table.Handle(Player, packet);
                    }
                    else
                    {
                        Server.Log("#" + No + " not at a table, ignored");
                    }
                    break;
            }
        }

        // ---------------------------------------------------------------- account

        void DeviceLogin(CM_DEVICE_AUTH auth)
        {
            PlayerRecord player = Guest(auth.deviceId) ?? NewPlayer("Guest", auth.deviceId, 0);
            LoggedIn(player, false);
        }

        /// <summary>
        /// The sign-in token stands for a Facebook user: its trailing digits are the user id. A
        /// guest connecting from its device keeps its record and gets the connect reward once.
        /// </summary>
        void FacebookLogin(CM_FACEBOOK_AUTH auth)
        {
            string token = auth.fbAuthToken ?? "";
            string digits = new string(token.Reverse().TakeWhile(char.IsDigit).Reverse().ToArray());
            long facebookId;
            if (!long.TryParse(digits, out facebookId) || facebookId == 0)
            {
                Send(new SM_AUTH_RESPONSE { authResponse = AuthResponse.FAILED });
                return;
            }
            bool reward = false;
            PlayerRecord player = Store.Players.FirstOrDefault(p => !p.Computer && p.FacebookId == facebookId);
            if (player == null)
            {
                player = Guest(auth.deviceId);
                if (player != null)
                {
                    player.FacebookId = facebookId;
                    player.AddChips(Settings.FbConnectReward);
                    reward = true;
                }
                else
                {
                    player = NewPlayer("Player", auth.deviceId, facebookId);
                }
            }
            LoggedIn(player, reward);
        }

        PlayerRecord Guest(string deviceId)
        {
            return Store.Players.FirstOrDefault(p => !p.Computer && p.FacebookId == 0 && p.DeviceId == deviceId);
        }

        PlayerRecord NewPlayer(string prefix, string deviceId, long facebookId)
        {
            PlayerRecord player = Store.NewPlayer(prefix, Settings.StartChips, server.Random);
            player.DeviceId = deviceId;
            player.FacebookId = facebookId;
            Server.Log("new player " + player.Name + " (" + player.Id + ")");
            return player;
        }

        void LoggedIn(PlayerRecord player, bool facebookReward)
        {
            foreach (var older in server.Sessions.Where(s => s != this && s.Player == player).ToList())
            {
                older.Send(new SM_CONNECTION_CLOSED { reason = ConnectionCloseReason.SOMEBODY_LOGGED_IN_ON_ACC });
                older.Close();
            }
            Player = player;
            Player.Online = true;
            long dailyReward = DailyReward();

            Send(new SM_AUTH_RESPONSE { authResponse = AuthResponse.SUCCESS });
            // The client forgets the shutdown state on connecting and shows it when the lobby opens after login.
            if (server.ShuttingDown)
            {
                Send(new SM_SET_SHUTDOWN_STATE());
            }
            SendPlayerInfo();
            Send(new SM_CONFIG
            {
                fbFriendInvitationImmediateReward = Settings.FbInviteReward,
                fbFriendInvitationPlayReward = Settings.FbInvitePlayReward,
                fbConnectReward = Settings.FbConnectReward,
                pointsRummyEnabled = Settings.PointsOn,
                pool101RummyEnabled = Settings.Pool101On,
                pool201RummyEnabled = Settings.Pool201On,
                minChipsForPointRummy = Settings.MinPoints,
                minChipsForPool101Rummy = Settings.MinPool101,
                minChipsForPool201Rummy = Settings.MinPool201
            });
            if (facebookReward)
            {
                Send(new SM_CONNECT_TO_FACEBOOK_REWARD { reward = Settings.FbConnectReward });
            }
            SendFriends();
            SendPurchasesConfiguration();
            Send(new SM_TREASURE_CHEST_TIME { nextCollectionInSeconds = ChestSecondsLeft() });
            if (dailyReward > 0)
            {
                SendDailyReward(dailyReward);
            }
            Table table = server.TableOf(Player);
            if (table != null)
            {
                table.Resume(Player);
            }
            else
            {
                Send(new SM_GAME_STATE { gameState = Wire.Ordinal(EnumGameState.LOBBY) });
            }
            server.TellFriends(Player);
            Store.Save();
        }

        public void SendPlayerInfo()
        {
            Send(new SM_PLAYER_INFO { playerInfo = Player.Info(), playerStats = Player.Stats() });
        }

        public void SendChipsAndStats()
        {
            Send(new SM_CHIPS_UPDATED { chips = Player.Chips });
            Send(new SM_STATS_UPDATED
            {
                countDropped = Player.Dropped, pointsWon = Player.PointsWon, highestChipsWon = Player.HighestChipsWon,
                gamesPlayed = Player.GamesPlayed, pointsLost = Player.PointsLost, gamesWon = Player.GamesWon
            });
        }

        // ---------------------------------------------------------------- rewards

        /// <summary>On the first login of a day: the streak grows (or starts again) and pays its day's bonus.</summary>
        long DailyReward()
        {
            string today = DateTime.Now.ToString("yyyy-MM-dd");
            if (Player.LastLoginDay == today)
            {
                return 0;
            }
            bool streak = Player.LastLoginDay == DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd");
            Player.LoginDays = streak ? Player.LoginDays + 1 : 1;
            Player.LastLoginDay = today;
            long reward = DailyBonus[Math.Min(Player.LoginDays, DailyBonus.Length) - 1];
            Player.AddChips(reward);
            return reward;
        }

        void SendDailyReward(long reward)
        {
            Send(new SM_DAILY_REWARD
            {
                config = new DailyRewardConfigPacketData
                {
                    baseDailyBonus = DailyBonus[0],
                    fbFanpageLikeBonus = 0,
                    fbConnectBonus = Settings.FbConnectReward,
                    daysBonus = DailyBonus.Select((bonus, i) => new DayConfigPacketData { day = i + 1, bonus = bonus }).ToArray()
                },
                consecutiveLoginDays = Player.LoginDays,
                rewardChipsAmount = reward
            });
        }

        int ChestSecondsLeft()
        {
            return (int)Math.Max(0, (Player.NextChestMs - Server.NowMs + 999) / 1000);
        }

        void CollectTreasureChest()
        {
            if (ChestSecondsLeft() > 0)
            {
                Send(new SM_TREASURE_CHEST_COLLECTION_FAILED());
            }
            else
            {
                int chips = Settings.ChestChips + 100 * Player.Level;
                Player.AddChips(chips);
                Player.NextChestMs = Server.NowMs + Settings.ChestMinutes * 60000L;
                Send(new SM_TREASURE_CHEST_COLLECTION_SUCCESS { chips = chips });
                Send(new SM_CHIPS_UPDATED { chips = Player.Chips });
                Store.Save();
            }
            Send(new SM_TREASURE_CHEST_TIME { nextCollectionInSeconds = ChestSecondsLeft() });
        }

        void RewardFacebookInvites(long[] facebookIds)
        {
            int reward = facebookIds.Distinct().Count() * Settings.FbInviteReward;
            Player.AddChips(reward);
            Send(new SM_FB_INVITE_RESPONSE { chipsReward = reward });
            Send(new SM_CHIPS_UPDATED { chips = Player.Chips });
            Store.Save();
        }

        // ---------------------------------------------------------------- shop

        // The client scales both the chips and the price by the bonus modifier, so the packs keep it at 1.
        static readonly (string id, string name, int chips, float bonus, float price, bool bestSeller)[] Products =
        {
            ("rummy.chips.10k", "Starter Pack", 10000, 1f, 0.99f, false),
            ("rummy.chips.60k", "Value Pack", 60000, 1f, 4.99f, true),
            ("rummy.chips.150k", "Big Pack", 150000, 1f, 9.99f, false),
            ("rummy.chips.400k", "Mega Pack", 400000, 1f, 19.99f, false),
            ("rummy.chips.1500k", "Royal Pack", 1500000, 1f, 49.99f, false)
        };

        /// <summary>Players already shown the sale's popup (once a player, while the server runs).</summary>
        static readonly HashSet<long> SalePopupShown = new HashSet<long>();

        void SendPurchasesConfiguration()
        {
            bool showPopup;
            lock (SalePopupShown)
            {
                showPopup = SalePopupShown.Add(Player.Id);
            }
            Send(new SM_PURCHASES_CONFIGURATION
            {
                purchaseConfiguration = Products.Select((p, i) => new PurchaseConfigPacketData
                {
                    productId = p.id, baseCnt = p.chips, defaultBonusMod = p.bonus, usdPrice = p.price,
                    productType = ProductType.CHIPS, name = p.name, bestSeller = p.bestSeller,
                    imageId = (byte)i, active = true, displayIndex = (byte)i, vipBadge = false
                }).ToArray()
            });
            Send(new SM_SALES_CONFIGURATION
            {
                sales = new[]
                {
                    new SalePacketData { productId = Products[2].id, bonusMod = 1.5f, timeToEndInSeconds = 2 * 3600, showPopup = showPopup, saleType = SaleType.PRODUCT_ID, saleId = 1 }
                }
            });
        }

        /// <summary>The receipt is never taken as paid: the answer is always a failure.</summary>
        void AnswerPurchase(string signedData)
        {
            string productId = "", orderId = "";
            try
            {
                using (var receipt = JsonDocument.Parse(signedData ?? "{}"))
                {
                    JsonElement value;
                    if (receipt.RootElement.TryGetProperty("productId", out value))
                    {
                        productId = value.GetString();
                    }
                    if (receipt.RootElement.TryGetProperty("orderId", out value))
                    {
                        orderId = value.GetString();
                    }
                }
            }
            catch (JsonException)
            {
            }
            Server.Log("#" + No + " purchase of '" + productId + "' (order '" + orderId + "') not validated");
            Send(new SM_PURCHASE_RESULT { productId = productId, transactionId = orderId, success = false });
        }

        // ---------------------------------------------------------------- social

        void SendProfile(long uniqueId)
        {
            PlayerRecord player = Store.ById(uniqueId);
            if (player == null)
            {
                Server.Log("#" + No + " no player " + uniqueId);
                return;
            }
            Send(new SM_PROFILE_RESPONSE { playerInfo = player.Info(), stats = player.Stats(), online = player.Online });
        }

        /// <summary>Ranking 0 all time, 1 weekly, 2 monthly, 3 daily: me first, then the top 20.</summary>
        void SendLeaderboard(byte groupId, byte rankingId)
        {
            long now = Server.NowMs;
            string period = Store.Periods(now)[Math.Min((int)rankingId, 3)];
            Func<PlayerRecord, long> points = p => p.Won.TryGetValue(period, out long won) ? won : 0;
            var ranked = Store.Players.Where(p => points(p) > 0).OrderByDescending(points).ToList();
            Send(new SM_LEADERBOARD
            {
                groupId = groupId,
                rankingId = rankingId,
                refreshTime = DateTime.Now.AddMinutes(5).Ticks,
                resetTime = Store.PeriodEnd(now, rankingId),
                topPlayers = ranked.Take(20).Select(p => new LeaderboardEntry { playerId = p.Id, facebookId = p.FacebookId, displayName = p.Name, points = points(p) }).ToArray(),
                currentPlayerPosition = ranked.Count(p => points(p) > points(Player)) + 1,
                currentPlayerPoints = points(Player)
            });
        }

        void SendFriends()
        {
            Send(new SM_FRIEND_INFO { friendsList = Player.Friends.Select(Store.ById).Where(f => f != null).Select(f => f.AsFriend()).ToArray(), firstPacket = true });
            Send(new SM_FRIEND_PENDING_REQUESTS { pendingRequests = Player.FriendRequests.Select(Store.ById).Where(f => f != null).Select(f => f.AsRequester()).ToArray() });
            Send(new SM_ALL_GAME_REQUESTS { gameRequests = Table.InvitationsFor(server, Player).ToArray() });
        }

        /// <summary>
        /// An online member of the population accepts after a moment; an offline one leaves the
        /// request waiting; a human player gets it at once if online.
        /// </summary>
        void InviteFriend(long invitedId)
        {
            PlayerRecord invited = Store.ById(invitedId);
            if (invited == null || invited == Player || Player.Friends.Contains(invitedId))
            {
                return;
            }
            if (!invited.FriendRequests.Contains(Player.Id))
            {
                invited.FriendRequests.Add(Player.Id);
            }
            if (invited.Computer && invited.Online)
            {
                PlayerRecord me = Player;
                server.Later(3000, () => MakeFriends(invited, me));
            }
            else if (server.SessionOf(invited) != null)
            {
                server.SessionOf(invited).Send(new SM_FRIEND_INVITATION { inviterData = Player.AsRequester() });
            }
            Store.Save();
        }

        void AnswerFriendRequest(long inviterId, bool accept)
        {
            Player.FriendRequests.Remove(inviterId);
            PlayerRecord inviter = Store.ById(inviterId);
            if (accept && inviter != null)
            {
                MakeFriends(Player, inviter);
            }
            Store.Save();
        }

        /// <summary>The one who was asked accepts: both become friends and hear of it.</summary>
        void MakeFriends(PlayerRecord accepter, PlayerRecord asker)
        {
            accepter.FriendRequests.Remove(asker.Id);
            if (accepter.Friends.Contains(asker.Id))
            {
                return;
            }
            accepter.Friends.Add(asker.Id);
            asker.Friends.Add(accepter.Id);
            foreach (var (to, friend) in new[] { (accepter, asker), (asker, accepter) })
            {
                Session session = server.SessionOf(to);
                if (session != null)
                {
                    session.Send(new SM_NEW_FRIEND_DATA { friendData = friend.AsFriend(), supressNotification = false });
                }
            }
            Store.Save();
        }

        void RemoveFriend(long friendId)
        {
            PlayerRecord friend = Store.ById(friendId);
            Player.Friends.Remove(friendId);
            Send(new SM_REMOVE_FRIEND { removedFriendId = friendId });
            if (friend != null)
            {
                friend.Friends.Remove(Player.Id);
                Session session = server.SessionOf(friend);
                if (session != null)
                {
                    session.Send(new SM_REMOVE_FRIEND { removedFriendId = Player.Id });
                }
            }
            Store.Save();
        }

        // ---------------------------------------------------------------- typed events

        public void Notify(string title, string message)
        {
            Send(new SM_NOTIFICATION
            {
                message = message, style = NotificationStyle.ADMIN, title = title,
                link = new ClientActionLinkInfo { type = ClientActionLinkType.NONE, parameters = new string[0] }
            });
        }

        /// <summary>
        /// The client loads a popup's image from the address given (its public URL prefix is empty): a
        /// picture file beside the server's data, the way a content server would hold it.
        /// </summary>
        string PopupImage(long id)
        {
            string file = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(Settings.DataFile)), "popup_" + id + ".png"));
            if (!File.Exists(file))
            {
                // A 1x1 picture in the popup's button colour.
                File.WriteAllBytes(file, Convert.FromBase64String(
                    "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGPQqzUCAAG6AN7Eir+IAAAAAElFTkSuQmCC"));
            }
            return new Uri(file).AbsoluteUri;
        }

        public void ShowPopup(long id, int delayHours, string text, string url)
        {
            var link = url == null
                ? new ClientActionLinkInfo { type = ClientActionLinkType.NONE, parameters = new string[0] }
                : new ClientActionLinkInfo { type = ClientActionLinkType.OPEN_URL, parameters = new[] { url } };
            Send(new SM_DISPLAY_POPUPS
            {
                popups = new[]
                {
                    new GenericPopupInfo
                    {
                        id = id, delayInHours = delayHours, image = PopupImage(id),
                        buttons = new[] { new GenericPopupButton { width = 200, height = 60, offsetX = 0, offsetY = -120, text = text, textColor = 0xFFFFFF, backgroundColor = 0x2E7D32, link = link } }
                    }
                }
            });
        }
    }
}
