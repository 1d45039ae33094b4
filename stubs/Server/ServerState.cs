// Stand-in for the game's server: the in-memory state (accounts with profile, gold, ruby, hearts, guns and gift box; board; shop; logs)
// and the game's gun tables, read from its config.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace ServerStandIn
{
    public class Gun { public int id; public int count = 1; public long expireTime; }

    public class Gift
    {
        public int id; public int type; public long value; public long expireTime;
        public MiniGame game;
    }

    public class MiniGame { public long gold; public int count; public bool over; }

    public class BoardPost
    {
        public int id; public int boardType; public string memberID = ""; public string content = "";
        public string createDate = ""; public string reply = ""; public string replyDate = ""; public bool userSeen;
    }

    public class Account
    {
        public string memberID, sig = "", email = "", password = "", fbId = "", kjId = "", deviceId = "";
        public string user_name = "", avatar = "", countryCode = "";
        public int avatarType, user_name_changed, dailyDay, level = 1, trophy, stageLevel = 1, playStage = 1, currentGunID = 1, invitedRewards;
        public long xp;
        public long gold, ruby;
        public int heart;
        public DateTime heartRefillAt = DateTime.MinValue;
        public DateTime nextGemAt = DateTime.MinValue;
        public bool finishTutorialGun, isPurchased, firstRewardTaken;
        public DateTime lastLoginDay = DateTime.MinValue;
        public List<Gun> guns = new List<Gun> { new Gun { id = 1 } };
        public List<Gift> gifts = new List<Gift>();
    }

    public class ShopEntry
    {
        public int id, itemType, value, bonus, price, chest; public string IAPid = ""; public bool item_enable = true;
        public int min_gold;
        /// <summary>The chest's cards: gun info id and count.</summary>
        public List<int[]> chestGuns = new List<int[]>();
    }

    public class LogEntry { public string memberID, type, time, data; }

    public class ServerState
    {
        public readonly object Lock = new object();
        public Dictionary<string, Account> Accounts = new Dictionary<string, Account>();
        public List<BoardPost> Board = new List<BoardPost>();
        public List<ShopEntry> Shop = new List<ShopEntry>();
        public HashSet<int> EventShopTypes = new HashSet<int>();
        public List<LogEntry> Logs = new List<LogEntry>();
        public List<string> Notices = new List<string>();
        /// <summary>Store receipts the purchase check accepts, each once; only a test's own call puts one here.</summary>
        public HashSet<string> Receipts = new HashSet<string>();
        public string Version = "1.0";
        public string AppStoreID = "";
        public string CountryCode = "US";
        public string RefUrl = "";
        public int MaxHeart = 5;
        public TimeSpan HeartRefill = TimeSpan.FromMinutes(10);
        public TimeSpan GemEvery = TimeSpan.FromHours(4);
        public long StartGold = 1000, DailyBonus = 1000, FirstLoginReward = 1000;
        public Func<int> Card = () => Random.Shared.Next(2, 14);
        /// <summary>The game's gun property table: a gun id's kind (gun info id) and level.</summary>
        public Dictionary<int, (int info, int level)> GunProperties = ConfigRows("GunProperties.json")
            .ToDictionary(r => r.GetProperty("id").GetInt32(), r => (r.GetProperty("guninfoid").GetInt32(), r.GetProperty("level").GetInt32()));
        /// <summary>The game's gun info and gun upgrade tables: a gun kind's rarity; the cards a rarity's level needs.</summary>
        public Dictionary<int, int> GunRarity = ConfigRows("GunInfo.json").ToDictionary(r => r.GetProperty("guninfoid").GetInt32(), r => r.GetProperty("gunrarityid").GetInt32());
        public Dictionary<(int rarity, int level), int> GunUpgrade = ConfigRows("GunUpgrade.json")
            .ToDictionary(r => (r.GetProperty("rarity").GetInt32(), r.GetProperty("level").GetInt32()), r => r.GetProperty("upgraderequire").GetInt32());
        int nextId = 100;

        public int NextId() { return nextId++; }

        public ServerState()
        {
            int[][] packs = {
                new[] { 1, 10000, 0, 10 }, new[] { 1, 60000, 5000, 50 }, new[] { 2, 5, 0, 5 }, new[] { 2, 30, 3, 25 },
                new[] { 3, 100, 0, 0 }, new[] { 3, 500, 50, 0 }, new[] { 4, 11, 0, 30 }, new[] { 4, 12, 0, 60 }, new[] { 4, 13, 0, 100 },
                new[] { 6, 14, 0, 150 } };
            foreach (var p in packs)
            {
                bool chest = p[0] == 4 || p[0] == 6;
                Shop.Add(new ShopEntry { id = NextId(), itemType = p[0], value = p[1], bonus = p[2], price = p[3],
                    IAPid = p[0] == 3 ? "ruby_" + p[1] : "", min_gold = chest ? (p[1] - 10) * 1000 : 0,
                    chestGuns = chest ? new List<int[]> { new[] { p[1] % 3 + 1, 1 } } : new List<int[]>() });
            }
            Shop.Add(new ShopEntry { id = 1, itemType = 5, value = 100, chest = 11, IAPid = "package_1" });
            Shop.Add(new ShopEntry { id = 2, itemType = 5, value = 300, chest = 13, IAPid = "package_2" });
        }

        public Account NewAccount()
        {
            var a = new Account { memberID = NextId().ToString(), gold = StartGold, heart = MaxHeart };
            a.user_name = "Guest" + a.memberID;
            Accounts[a.memberID] = a;
            return a;
        }

        /// <summary>The rows of one of the game's config tables (Resources/Config beside the program); none when it is not there.</summary>
        public static IEnumerable<JsonElement> ConfigRows(string file)
        {
            string path = Path.Combine(AppContext.BaseDirectory, "Resources", "Config", file);
            if (!File.Exists(path)) return new JsonElement[0];
            return JsonDocument.Parse(File.ReadAllText(path)).RootElement.GetProperty("rows").EnumerateArray().ToList();
        }

        public Account Find(Func<Account, bool> f) { return Accounts.Values.FirstOrDefault(f); }
        public Account ByName(string name) { return Find(a => string.Equals(a.user_name, name, StringComparison.OrdinalIgnoreCase)); }

        /// <summary>The accounts by trophies, then gold.</summary>
        public IEnumerable<Account> Ranked(Func<Account, bool> where)
        {
            return Accounts.Values.Where(where).OrderByDescending(a => a.trophy).ThenByDescending(a => a.gold);
        }

        /// <summary>1-based place among the player's country (local) or all players.</summary>
        public int Rank(Account a, bool local)
        {
            return Ranked(x => !local || x.countryCode == a.countryCode).ToList().IndexOf(a) + 1;
        }

        /// <summary>One heart back per HeartRefill while below MaxHeart; heartRefillAt is when the next one comes.</summary>
        public void RefillHearts(Account a)
        {
            var now = DateTime.UtcNow;
            if (a.heart < MaxHeart && a.heartRefillAt == DateTime.MinValue) a.heartRefillAt = now + HeartRefill;
            while (a.heart < MaxHeart && a.heartRefillAt <= now)
            {
                a.heart++;
                a.heartRefillAt += HeartRefill;
            }
            if (a.heart >= MaxHeart) a.heartRefillAt = DateTime.MinValue;
        }

        public void RemoveExpiredGuns(Account a)
        {
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            a.guns.RemoveAll(g => g.expireTime > 0 && g.expireTime <= now);
            if (!a.guns.Any(g => g.id == a.currentGunID)) a.currentGunID = a.guns.Count > 0 ? a.guns[0].id : 1;
        }

        /// <summary>A chest's cards of a gun info id (as the client reads a card id up to 10000): added to the owned gun of
        /// that kind, else they give that kind's level-1 gun.</summary>
        public void AddGunCards(Account a, int info, int count)
        {
            var gun = a.guns.FirstOrDefault(g => GunProperties.TryGetValue(g.id, out var p) && p.info == info);
            if (gun != null) gun.count += count;
            else a.guns.Add(new Gun { id = GunProperties.First(p => p.Value == (info, 1)).Key, count = count });
        }
    }
}
