// Stand-in for the game's server: the HTTP API (POST /api/<route>, JSON in, JSON out with resultCode).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace ServerStandIn
{
    public class Call
    {
        public JsonObject Body;
        public Account Me;

        public string Str(string name)
        {
            JsonNode n;
            if (!Body.TryGetPropertyValue(name, out n) || n == null) return "";
            return n is JsonValue ? n.ToString() : n.ToJsonString();
        }
        public long Long(string name) { long v; return long.TryParse(Str(name), out v) ? v : 0; }
        public int Int(string name) { return (int)Long(name); }
        public JsonNode Node(string name) { JsonNode n; Body.TryGetPropertyValue(name, out n); return n; }
    }

    public class Api
    {
        public const int OK = 200, BadSession = 401, NotFound = 404, Conflict = 409, UnknownNick = 500, NotEnoughRuby = 901, NoItem = 5;
        readonly ServerState S;
        readonly Dictionary<string, Func<Call, object>> routes = new Dictionary<string, Func<Call, object>>();
        readonly HashSet<string> open = new HashSet<string>();
        static readonly JsonSerializerOptions json = new JsonSerializerOptions { IncludeFields = true };

        public Api(ServerState s)
        {
            S = s;
            Open("register", Register);
            Open("loginByUsername", c => LoginWith(c, S.Find(a => a.email != "" && a.email == c.Str("email") && a.password == c.Str("password"))));
            Open("loginByGuest", LoginGuest);
            Open("loginByFacebook", c => LoginLinked(c, c.Str("fbId"), a => a.fbId, (a, v) => a.fbId = v));
            Open("loginByKJClub", c => LoginLinked(c, c.Str("mb_id"), a => a.kjId, (a, v) => a.kjId = v));
            Open("checkFBConnection", CheckFBConnection);
            Open("getFBFriendNickNames", c => new { resultCode = OK, nickNames = Strings(c, "fbIds").Select(i => S.Find(a => a.fbId == i && i != "")?.user_name ?? "").ToList() });
            Open("sendLog", SendLog);
            Route("checkNickName", c => new { resultCode = OK, isAvail = NickFree(c.Str("nickname"), c.Me) });
            Route("logoutByFacebook", c => { c.Me.sig = ""; return Ok(); });
            Route("changeNickName", ChangeNickName);
            Route("changeAvatarType", c => { c.Me.avatarType = c.Int("avatarType"); return Ok(); });
            Route("changeCountryCode", c => { c.Me.countryCode = c.Str("countryCode"); return Ok(); });
            Route("getFirstLoginReward", FirstLoginReward);
            Route("getInvitationReward", InvitationReward);
            Route("getBoardData", GetBoard);
            Route("userSeenSuggest", c => { foreach (var p in S.Board.Where(p => p.id == c.Int("id"))) p.userSeen = true; return Ok(); });
            Route("submitSuggest", SubmitSuggest);
            Route("getRanking", GetRanking);
            Route("deleteSuggest", c => new { resultCode = S.Board.RemoveAll(p => p.id == c.Int("id") && p.memberID == c.Me.memberID) > 0 ? OK : NotFound });
            Route("getNotice", c => new { resultCode = OK, notices = S.Notices });
            Route("getShopList", GetShopList);
            Route("purchaseItem", c => Buy(c, c.Me));
            Route("giftItem", Gift);
            Route("verifyPurchase", VerifyPurchase);
            Route("getHeartInfo", c => { S.RefillHearts(c.Me); return new { resultCode = OK, heart = c.Me.heart, timeCoolDown = Seconds(c.Me.heartRefillAt) }; });
            Route("getGem", GetGem);
            Route("getGiftsInfo", c => new { resultCode = OK, listItem = c.Me.gifts.Select(g => new { g.id, g.type, g.value, g.expireTime }).ToList() });
            Route("getTotalGift", c => new { resultCode = OK, total = c.Me.gifts.Count });
            Route("receiveGift", ReceiveGift);
            Route("miniGameResult", MiniGameRound);
            Route("getListGun", c => { S.RemoveExpiredGuns(c.Me); return new { resultCode = OK, c.Me.currentGunID, c.Me.guns }; });
            Route("chooseGun", c => { bool owned = c.Me.guns.Any(g => g.id == c.Int("gunID")); if (owned) c.Me.currentGunID = c.Int("gunID"); return new { resultCode = owned ? OK : NotFound }; });
            Route("upgradeGun", UpgradeGun);
        }

        void Open(string name, Func<Call, object> h) { routes[name] = h; open.Add(name); }
        void Route(string name, Func<Call, object> h) { routes[name] = h; }

        public HttpReply Handle(string route, string body)
        {
            Func<Call, object> h;
            if (!routes.TryGetValue(route, out h)) return HttpReply.NotFound();
            var c = new Call { Body = (string.IsNullOrWhiteSpace(body) ? null : body.TrimStart().StartsWith("{") ? JsonNode.Parse(body) as JsonObject : Form(body)) ?? new JsonObject() };
            object reply;
            lock (S.Lock)
            {
                Account a;
                S.Accounts.TryGetValue(c.Str("memberID"), out a);
                c.Me = a != null && a.sig != "" && a.sig == c.Str("sig") ? a : null;
                reply = c.Me == null && !open.Contains(route) ? new { resultCode = BadSession } : h(c);
            }
            return HttpReply.Text(JsonSerializer.Serialize(reply, json), "application/json");
        }

        static object Ok() { return new { resultCode = OK }; }

        /// <summary>A form body (the game's HTTPRequest.Post): values starting with [ or { are JSON, the others strings.</summary>
        static JsonObject Form(string body)
        {
            var o = new JsonObject();
            foreach (var kv in body.Split('&', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('=', 2).Select(x => Uri.UnescapeDataString(x.Replace('+', ' '))).ToArray()))
                o[kv[0]] = kv.Length < 2 ? "" : kv[1].StartsWith("[") || kv[1].StartsWith("{") ? JsonNode.Parse(kv[1]) : JsonValue.Create(kv[1]);
            return o;
        }
        static double Seconds(DateTime at) { return Math.Max(0, (at - DateTime.UtcNow).TotalSeconds); }

        bool NickFree(string name, Account me)
        {
            return name.Trim().Length > 0 && S.Accounts.Values.All(a => a == me || !string.Equals(a.user_name, name.Trim(), StringComparison.OrdinalIgnoreCase));
        }

        public object Profile(Account a, int code, bool daily = false)
        {
            S.RefillHearts(a);
            S.RemoveExpiredGuns(a);
            return new
            {
                resultCode = code, a.memberID, a.sig, a.user_name, a.user_name_changed, user_facebookID = a.fbId, a.avatar, a.avatarType,
                a.countryCode, loginCountry = S.CountryCode, a.level, a.xp, a.gold, a.ruby, a.heart, a.trophy,
                ranking = S.Rank(a, true), global_ranking = S.Rank(a, false), a.stageLevel, a.playStage, a.finishTutorialGun, a.isPurchased,
                freeBonusTime = Seconds(a.nextGemAt), IsDailyBonus = daily, a.currentGunID, a.guns,
                dailyBonusDay = a.dailyDay, dailyBonusGolds = Enumerable.Range(1, 7).Select(d => S.DailyBonus * d)
            };
        }

        /// <summary>A new session signature; the first login of a day adds the daily bonus gold: day n of a 7-day run of logins gives n times DailyBonus.</summary>
        object LoginWith(Call c, Account a)
        {
            if (a == null) return new { resultCode = NotFound };
            a.sig = Guid.NewGuid().ToString("N");
            if (c.Str("deviceId") != "") a.deviceId = c.Str("deviceId");
            bool daily = a.lastLoginDay.Date != DateTime.UtcNow.Date;
            if (daily) a.dailyDay = a.lastLoginDay.Date == DateTime.UtcNow.Date.AddDays(-1) ? a.dailyDay % 7 + 1 : 1;
            a.lastLoginDay = DateTime.UtcNow;
            if (daily) a.gold += S.DailyBonus * a.dailyDay;
            return Profile(a, OK, daily);
        }

        /// <summary>Puts the email on the session's account (a new one without session, or when it already has an email).</summary>
        object Register(Call c)
        {
            string email = c.Str("email").Trim();
            if (email == "" || c.Str("password") == "" || S.Find(a => a.email == email) != null)
                return new { resultCode = Conflict, registerSuccess = false };
            var acc = c.Me == null || c.Me.email != "" ? S.NewAccount() : c.Me;
            acc.email = email;
            acc.password = c.Str("password");
            return new { resultCode = OK, registerSuccess = true };
        }

        /// <summary>Login by the saved session; without one (guest), the device's unlinked account or a new one.</summary>
        object LoginGuest(Call c)
        {
            string dev = c.Str("deviceId");
            var a = c.Me;
            if (a == null && dev != "") a = S.Find(x => x.deviceId == dev && x.email == "" && x.fbId == "" && x.kjId == "");
            return LoginWith(c, a ?? S.NewAccount());
        }

        /// <summary>The account tied to the id; else the id is tied to the session's unlinked account, or to a new one.</summary>
        object LoginLinked(Call c, string id, Func<Account, string> get, Action<Account, string> set)
        {
            if (id == "") return new { resultCode = NotFound };
            var a = S.Find(x => get(x) == id);
            if (a == null)
            {
                a = c.Me != null && get(c.Me) == "" ? c.Me : S.NewAccount();
                set(a, id);
                if (c.Str("name") != "" && a.user_name_changed == 0 && NickFree(c.Str("name"), a)) a.user_name = c.Str("name").Trim();
                if (c.Str("picture") != "") a.avatar = c.Str("picture");
                if (c.Str("email") != "" && a.email == "") a.email = c.Str("email");
            }
            return LoginWith(c, a);
        }

        object CheckFBConnection(Call c)
        {
            string id = c.Str("fbId");
            var a = id == "" ? null : S.Find(x => x.fbId == id || x.kjId == id);
            if (a == null) return new { resultCode = OK };
            return new { resultCode = OK, data = new { a.user_name, properties = new { a.level, a.gold, a.trophy } } };
        }

        static List<string> Strings(Call c, string name)
        {
            return (c.Node(name) as JsonArray ?? new JsonArray()).Select(n => n?.ToString() ?? "").ToList();
        }

        object SendLog(Call c)
        {
            S.Logs.Add(new LogEntry { memberID = c.Str("memberID"), type = c.Str("type"), time = c.Str("time"), data = c.Str("data") });
            return Ok();
        }

        object ChangeNickName(Call c)
        {
            string name = c.Str("nickname").Trim();
            if (!NickFree(name, c.Me)) return new { resultCode = Conflict };
            c.Me.user_name = name;
            c.Me.user_name_changed++;
            return new { resultCode = OK, data = new { c.Me.user_name } };
        }

        /// <summary>An owned gun becomes its next level's gun when it has the cards that level needs (by rarity), which it gives up.</summary>
        object UpgradeGun(Call c)
        {
            var gun = c.Me.guns.FirstOrDefault(g => g.id == c.Int("gunID"));
            if (gun == null || !S.GunProperties.TryGetValue(gun.id, out var p)) return new { resultCode = NotFound };
            var next = S.GunProperties.FirstOrDefault(x => x.Value == (p.info, p.level + 1));
            if (next.Key == 0 || !S.GunUpgrade.TryGetValue((S.GunRarity[p.info], p.level + 1), out int need)) return new { resultCode = NotFound };
            if (gun.count < need) return new { resultCode = Conflict };
            gun.count -= need;
            if (c.Me.currentGunID == gun.id) c.Me.currentGunID = next.Key;
            gun.id = next.Key;
            return new { resultCode = OK, gunID = gun.id, gunCount = gun.count };
        }

        /// <summary>Once per account; the inviter (by Facebook id) gets the same gold as a gift.</summary>
        object FirstLoginReward(Call c)
        {
            if (c.Me.firstRewardTaken) return new { resultCode = Conflict };
            c.Me.firstRewardTaken = true;
            long bonus = S.FirstLoginReward;
            c.Me.gold += bonus;
            var inviter = c.Str("inviterFbId") == "" ? null : S.Find(a => a.fbId == c.Str("inviterFbId"));
            if (inviter != null)
            {
                inviter.gifts.Add(new Gift { id = S.NextId(), type = 1, value = bonus });
                inviter.invitedRewards++;
            }
            return new { resultCode = OK, data = new { bonus, c.Me.gold } };
        }

        /// <summary>Pays the gold of the friends who joined by this account's invitation, once each.</summary>
        object InvitationReward(Call c)
        {
            if (c.Me.invitedRewards == 0) return new { resultCode = NotFound };
            long bonus = c.Me.invitedRewards * S.FirstLoginReward;
            c.Me.invitedRewards = 0;
            c.Me.gold += bonus;
            return new { resultCode = OK, data = new { bonus, c.Me.gold } };
        }

        object GetBoard(Call c)
        {
            var list = S.Board.Where(p => p.boardType == 0 || p.memberID == c.Me.memberID).OrderByDescending(p => p.id)
                .Select(p => new { p.id, p.boardType, p.content, p.createDate, p.reply, p.replyDate, p.userSeen }).ToList();
            return new { resultCode = OK, boardDatas = list };
        }

        object SubmitSuggest(Call c)
        {
            if (c.Str("content").Trim() == "") return new { resultCode = 400 };
            S.Board.Add(new BoardPost { id = S.NextId(), boardType = 1, memberID = c.Me.memberID, content = c.Str("content"), createDate = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm") });
            return Ok();
        }

        /// <summary>rankType 0 (friend): the player and the accounts of the Facebook ids sent; 1 (local): the player's country; 2: all.
        /// Top 50 by trophy, then gold; an account without trophies has no rank (0).</summary>
        object GetRanking(Call c)
        {
            int type = c.Int("rankType");
            var ids = Strings(c, "fbIds");
            var list = S.Ranked(a => type == 0 ? a == c.Me || (a.fbId != "" && ids.Contains(a.fbId)) : type != 1 || a.countryCode == c.Me.countryCode).Take(50).ToList();
            return new { resultCode = OK, rankings = list.Select((a, i) => new { userName = a.user_name, a.gold, rank = a.trophy > 0 ? i + 1 : 0, userLevel = a.level,
                a.trophy, a.avatarType, strAvatar = a.avatar == "" ? "null" : a.avatar, countryFlag = a.countryCode }).ToList() };
        }

        object GetShopList(Call c)
        {
            int type = c.Int("shopType");
            var items = S.Shop.Where(e => e.itemType == type).Select(e => new
            {
                e.id, e.itemType, e.value, e.bonus, e.price, e.IAPid, e.item_enable,
                chestData = new { e.min_gold, guns = e.chestGuns.Select(g => new { gun = g[0].ToString(), min = g[1].ToString() }).ToList() }
            }).ToList();
            return new { resultCode = OK, shopType = type, isEvent = S.EventShopTypes.Contains(type), shopItems = items };
        }

        /// <summary>Pays in rubies: gold and hearts go to the buyer, chests to the box; a gift goes to the recipient's box.</summary>
        object Buy(Call c, Account to)
        {
            var e = S.Shop.FirstOrDefault(x => x.id.ToString() == c.Str("itemId"));
            if (e == null || e.itemType == 3 || e.itemType == 5) return new { resultCode = NoItem };
            if (c.Me.ruby < e.price) return new { resultCode = NotEnoughRuby };
            c.Me.ruby -= e.price;
            long amount = e.value + e.bonus;
            if (to != c.Me || e.itemType > 2)
                to.gifts.Add(new Gift { id = S.NextId(), type = e.itemType == 1 ? 1 : e.itemType == 2 ? 3 : e.value, value = e.itemType <= 2 ? amount : 0 });
            else if (e.itemType == 1) c.Me.gold += amount;
            else c.Me.heart += (int)amount;
            return new { resultCode = OK, c.Me.gold, c.Me.ruby, c.Me.heart };
        }

        object Gift(Call c)
        {
            var to = S.ByName(c.Str("nickname").Trim());
            if (to == null || to == c.Me) return new { resultCode = UnknownNick };
            return Buy(c, to);
        }

        /// <summary>A store purchase with a receipt the state allows (used up): the rubies and a package's chest go to the gift box.</summary>
        object VerifyPurchase(Call c)
        {
            var e = S.Shop.FirstOrDefault(x => x.IAPid != "" && x.IAPid == c.Str("iap"));
            if (e == null || !S.Receipts.Remove(c.Str("receipt"))) return new { resultCode = NoItem };
            c.Me.gifts.Add(new Gift { id = S.NextId(), type = 2, value = e.value + e.bonus });
            if (e.chest > 0) c.Me.gifts.Add(new Gift { id = S.NextId(), type = e.chest });
            c.Me.isPurchased = true;
            return Ok();
        }

        /// <summary>Takes a gift out of the box into the account; a chest gives the gold and gun cards of its shop entry.</summary>
        object ReceiveGift(Call c)
        {
            var g = c.Me.gifts.FirstOrDefault(x => x.id == c.Int("giftID"));
            if (g == null) return new { resultCode = NoItem };
            c.Me.gifts.Remove(g);
            object chest = null;
            if (g.type == 1) c.Me.gold += g.value;
            else if (g.type == 2) c.Me.ruby += g.value;
            else if (g.type == 3) c.Me.heart += (int)g.value;
            else
            {
                var e = S.Shop.FirstOrDefault(x => (x.itemType == 4 || x.itemType == 6) && x.value == g.type) ?? new ShopEntry();
                c.Me.gold += e.min_gold;
                foreach (var card in e.chestGuns) S.AddGunCards(c.Me, card[0], card[1]);
                chest = new { boxType = g.type, gold = e.min_gold, gunChestDatas = e.chestGuns.Select(x => new { gunID = x[0], gunCount = x[1] }).ToList() };
            }
            return new { resultCode = OK, c.Me.gold, c.Me.ruby, c.Me.heart, chest };
        }

        object GetGem(Call c)
        {
            var now = DateTime.UtcNow;
            bool ok = c.Me.nextGemAt <= now;
            if (ok)
            {
                c.Me.gifts.Add(new Gift { id = S.NextId(), type = 2, value = 1 });
                c.Me.nextGemAt = now + S.GemEvery;
            }
            return new { resultCode = OK, success = ok, timeRemain = Seconds(c.Me.nextGemAt) };
        }

        /// <summary>Big (2) wins on a card 8..13, Small (1) on 2..7: a win doubles the stake, a loss loses it; stop (0), a loss or 6 wins pays out and ends the gift.</summary>
        object MiniGameRound(Call c)
        {
            var g = c.Me.gifts.FirstOrDefault(x => x.id == c.Int("giftID") && x.type == 1);
            if (g == null) return new { resultCode = NoItem };
            var m = g.game ?? (g.game = new MiniGame { gold = g.value });
            int choice = c.Int("choice"), card = 0;
            if (choice == 0) m.over = true;
            else
            {
                card = S.Card();
                bool win = choice == 2 ? card >= 8 : card < 8;
                if (win) { m.gold *= 2; m.count++; } else m.gold = 0;
                m.over = !win || m.count >= 6;
            }
            if (m.over)
            {
                c.Me.gold += m.gold;
                c.Me.gifts.Remove(g);
            }
            return new { resultCode = OK, data = new { total_gold = c.Me.gold, m.gold, m.count, result = card } };
        }
    }
}
