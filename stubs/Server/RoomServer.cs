// Stand-in for the game's server: the online room server (requests with a reqId get a reply, game messages drive the tables, pushes carry a MessagesFromServer type).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace ServerStandIn
{
    public class Zone { public int id; public string name = ""; public long bet; public long minGold; public int maxPlayers = 2; }

    public class Table
    {
        public int id; public Zone zone; public bool started; public long tablemoney;
        public SocketSession[] seats;
        public Dictionary<int, long> scores = new Dictionary<int, long>();
        public bool boss;
        public IEnumerable<SocketSession> Players { get { return seats.Where(s => s != null); } }
    }

    public class Present { public int id; public string toUid = ""; public string name = ""; public long gold; }

    public class RoomServer : SocketIoServer
    {
        readonly ServerState S;
        public List<Zone> Zones = new List<Zone>
        {
            new Zone { id = 1, name = "Beginner", bet = 100, minGold = 100 },
            new Zone { id = 2, name = "Expert", bet = 1000, minGold = 1000 },
            new Zone { id = 3, name = "Master", bet = 10000, minGold = 10000, maxPlayers = 4 }
        };
        public List<Table> Tables = new List<Table>();
        public List<Present> Presents = new List<Present>();
        public List<string> Received = new List<string>();
        public int TrophyWin = 10, TrophyLose = 1;

        public RoomServer(ServerState s) { S = s; }

        static string Json(object o) { return JsonSerializer.Serialize(o); }

        static long Num(JsonObject o, string name) { double v; return double.TryParse(o[name]?.ToString(), out v) ? (long)v : 0; }

        Account Acc(string uid) { Account a; S.Accounts.TryGetValue(uid ?? "", out a); return a; }

        Table TableOf(SocketSession s) { return Tables.FirstOrDefault(t => t.seats.Contains(s)); }

        void Push(IEnumerable<SocketSession> to, object msg)
        {
            string text = Json(msg);
            foreach (var s in to.ToList()) s.SendText(text);
        }

        protected override void OnText(SocketSession s, string text)
        {
            JsonObject o;
            try { o = JsonNode.Parse(text) as JsonObject; } catch (JsonException) { return; }
            if (o == null) return;
            Func<string, string> str = n => o[n] == null ? "" : o[n].ToString();
            int type = (int)Num(o, "type"), reqId = (int)Num(o, "reqId");
            string uid = str("uid") != "" ? str("uid") : str("UID");
            lock (S.Lock)
            {
                Received.Add(text);
                if (uid != "" && s.Uid == "") s.Uid = uid;
                if (reqId > 0) s.SendText(Json(Request(s, type, reqId, o, str)));
                else Message(s, type, o, text);
            }
        }

        object Request(SocketSession s, int type, int reqId, JsonObject o, Func<string, string> str)
        {
            var me = Acc(s.Uid);
            switch (type)
            {
                case 11:
                    return new { type, reqId, properties = me == null ? "" : Json(new { me.user_name, me.level, me.gold, me.ruby, me.trophy, me.heart }) };
                case 12:
                    var t = TableOf(s);
                    return new
                    {
                        type, reqId, rooms = Tables.Select(x => new { x.id, zoneId = x.zone.id, players = x.Players.Count(), x.zone.maxPlayers, x.started }).ToList(),
                        positions = t == null ? "" : string.Join(",", t.Players.Select(p => Array.IndexOf(t.seats, p)))
                    };
                case 20:
                    return new { type, reqId, result = me != null };
                case 102:
                    return new { type, reqId, zones = Zones.Select(z => new { z.id, z.name, z.bet, z.minGold, z.maxPlayers, players = Tables.Where(x => x.zone == z).Sum(x => x.Players.Count()) }).ToList() };
                case 103:
                    bool ok = me != null && me.sig != "" && me.sig == str("sig") && Join(s, me, (int)Num(o, "zoneId"));
                    if (!ok) s.SendText(Json(new { type = 2, roomName = "", roomType = 0, result = false }));
                    return new { type, reqId, result = ok };
                case 104:
                    var table = TableOf(s);
                    return new { type, reqId, result = table != null && !table.started && table.zone.id.ToString() == str("zoneId") };
                case 100:
                    return new
                    {
                        type, reqId, dailyRanking = S.Ranked(a => true).Take(100)
                            .Select(a => new { uid = a.memberID, name = a.user_name, gold = a.gold, diamond = a.ruby, score = a.trophy }).ToList()
                    };
            }
            return new { type, reqId, result = false };
        }

        /// <summary>Seats the player at an open table of the zone; a full table starts: each pays the bet into the table money.</summary>
        bool Join(SocketSession s, Account me, int zoneId)
        {
            var z = Zones.FirstOrDefault(x => x.id == zoneId);
            if (z == null || me.gold < z.minGold || me.gold < z.bet) return false;
            Leave(s);
            var t = Tables.FirstOrDefault(x => x.zone == z && !x.started && x.seats.Contains(null));
            if (t == null) Tables.Add(t = new Table { id = S.NextId(), zone = z, seats = new SocketSession[z.maxPlayers] });
            int seat = Array.IndexOf(t.seats, null);
            t.seats[seat] = s;
            int count = t.Players.Count();
            t.started = count == z.maxPlayers;
            s.SendText(Json(new { type = 2, roomName = "room" + t.id, roomType = z.id, result = true }));
            foreach (var p in t.Players.Where(p => p != s))
                s.SendText(Json(new { type = 27, uid = p.Uid, name = Acc(p.Uid)?.user_name ?? "", location = Array.IndexOf(t.seats, p), count, t.started }));
            Push(t.Players, new { type = 27, uid = me.memberID, name = me.user_name, location = seat, count, t.started });
            if (t.started)
            {
                var accs = t.seats.Select(p => Acc(p.Uid)).ToList();
                foreach (var a in accs) { a.gold -= z.bet; t.tablemoney += z.bet; }
                Push(t.Players, new { type = 5, countReady = count, golds = string.Join(",", accs.Select(a => a.gold)), rubies = string.Join(",", accs.Select(a => a.ruby)), tablemoney = (int)t.tablemoney });
            }
            return true;
        }

        void Leave(SocketSession s)
        {
            var t = TableOf(s);
            if (t == null) return;
            int seat = Array.IndexOf(t.seats, s);
            t.seats[seat] = null;
            t.scores.Remove(seat);
            var acc = Acc(s.Uid);
            Push(t.Players, new { type = 25, uid = s.Uid, name = acc?.user_name ?? "", location = seat, count = t.Players.Count() });
            if (!t.Players.Any()) Tables.Remove(t);
            else if (t.started) Finish(t);
        }

        void Message(SocketSession s, int type, JsonObject o, string text)
        {
            var t = TableOf(s);
            switch (type)
            {
                case 1: var me = Acc(s.Uid); if (me != null) Join(s, me, (int)Num(o, "zoneId")); break;
                case 23: Leave(s); break;
                case 24: if (t != null && !t.started) Leave(s); break;
                case 30:
                    if (t == null || !t.started) break;
                    t.scores[Array.IndexOf(t.seats, s)] = Num(o, "score");
                    t.boss |= Num(o, "boss") > 0;
                    Finish(t);
                    break;
                case 110:
                    int id = (int)Num(o, "id");
                    var p = Presents.FirstOrDefault(x => x.id == id && x.toUid == s.Uid);
                    var a = Acc(s.Uid);
                    if (p != null && a != null) { Presents.Remove(p); a.gold += p.gold; }
                    break;
                default:
                    if (t != null && type > 100) Push(t.Players.Where(x => x != s), new { type = 6, json = text, timeServer = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() });
                    break;
            }
        }

        /// <summary>Once every seated player has sent its score: the best score wins the table money and the trophies.</summary>
        void Finish(Table t)
        {
            var seated = t.seats.Select((p, i) => p == null ? -1 : i).Where(i => i >= 0).ToList();
            if (seated.Any(i => !t.scores.ContainsKey(i))) return;
            int winner = seated.OrderByDescending(i => t.scores[i]).First();
            var trophy = new int[t.seats.Length];
            var getscore = new long[t.seats.Length];
            foreach (int i in seated)
            {
                var a = Acc(t.seats[i].Uid);
                trophy[i] = i == winner ? TrophyWin : TrophyLose;
                getscore[i] = t.scores[i];
                a.trophy += trophy[i];
                if (i == winner) a.gold += t.tablemoney;
            }
            foreach (int i in seated)
                t.seats[i].SendText(Json(new
                {
                    type = 7, trophy, getscore, tableMoney = t.tablemoney, playergold = Acc(t.seats[i].Uid).gold, boss = t.boss ? 1 : 0,
                    rankCountry = S.Rank(Acc(t.seats[i].Uid), true), rankGlobal = S.Rank(Acc(t.seats[i].Uid), false)
                }));
            Tables.Remove(t);
        }

        protected override void OnClosed(SocketSession s)
        {
            lock (S.Lock) Leave(s);
        }
    }
}
