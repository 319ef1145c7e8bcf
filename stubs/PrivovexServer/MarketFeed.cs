// Stand-in for the platform's market server: answers K-lines, intraday (time-sharing) points,
// quotes, index quotes and trade ticks from the daily bars of Data/market.json, and after a request
// for the latest bars or for realtime intraday points, pushes the current bar or point. Each day's
// minute points run through the day's open, low, high and close (high before low on a falling
// day); ticks are those points. Answers echo the request's session id. Not the real server.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;

namespace PrivovexServer
{
    public class Bar
    {
        public long Time;
        public float Open, High, Low, Close, LastClose;
        public long Volume, Turnover;
    }

    public class MarketStock
    {
        public string Code, Name;
        public int Market;
        public bool IsIndex;
        public List<Bar> Days = new List<Bar>();
    }

    public partial class ApiServer
    {
        public const short KLineKind = 2001, TimeSharingKind = 2002, LiveMarketKind = 2003, IndexKind = 2004, DealStreamKind = 2005,
            SyncKind = 3001, MarketWideSyncKind = 3002, CaptureKind = 3003;

        public Dictionary<string, MarketStock> MarketStocks { get; } = LoadMarket();

        private static Dictionary<string, MarketStock> LoadMarket()
        {
            var result = new Dictionary<string, MarketStock>();
            foreach (var node in JsonNode.Parse(File.ReadAllText(Path.Combine(DataFolder, "market.json")))["stocks"].AsArray())
            {
                var stock = new MarketStock { Code = Str(node, "code"), Name = Str(node, "name"), Market = Int(node, "market"), IsIndex = (bool)node["index"] };
                float lastClose = 0;
                foreach (var day in node["days"].AsArray())
                {
                    var date = DateTime.ParseExact(day[0].ToString(), "yyyyMMdd", null);
                    var bar = new Bar
                    {
                        Time = new DateTimeOffset(date).ToUnixTimeMilliseconds(),
                        Open = (float)day[1], High = (float)day[2], Low = (float)day[3], Close = (float)day[4], Volume = (long)day[5]
                    };
                    bar.LastClose = lastClose == 0 ? bar.Open : lastClose;
                    bar.Turnover = (long)(bar.Volume * (bar.Open + bar.Close) / 2);
                    lastClose = bar.Close;
                    stock.Days.Add(bar);
                }
                result[stock.Code] = stock;
            }
            return result;
        }

        /// <summary>
        /// 一天 240 个分钟点（9:31–11:30，13:01–15:00），Close 为价格，累计量额在 Volume/Turnover 之外另算
        /// </summary>
        public static List<Bar> Minutes(Bar day)
        {
            var anchors = day.Close >= day.Open
                ? new[] { day.Open, day.Low, day.High, day.Close }
                : new[] { day.Open, day.High, day.Low, day.Close };
            var start = DateTimeOffset.FromUnixTimeMilliseconds(day.Time).LocalDateTime.Date;
            var result = new List<Bar>();
            var previous = day.LastClose;
            for (int i = 0; i < 240; i++)
            {
                double position = i / 239.0 * 3;
                int segment = Math.Min(2, (int)position);
                var price = (float)Math.Round(anchors[segment] + (anchors[segment + 1] - anchors[segment]) * (position - segment), 2);
                var volume = day.Volume / 240 + (i == 239 ? day.Volume % 240 : 0);
                var time = start.AddHours(i < 120 ? 9.5 : 13).AddMinutes(i % 120 + 1);
                result.Add(new Bar
                {
                    Time = new DateTimeOffset(time).ToUnixTimeMilliseconds(),
                    Open = previous, High = Math.Max(previous, price), Low = Math.Min(previous, price), Close = price,
                    LastClose = day.LastClose, Volume = volume, Turnover = (long)(volume * price)
                });
                previous = price;
            }
            return result;
        }

        /// <summary>
        /// ktype（客户端的 KLinePeriod）：1 分钟，2 五分钟，3 十五分钟，4 三十分钟，5 六十分钟，6 四小时，7 周，8 日，9 月。
        /// 1、5、60 分钟和四小时线的量额为当日累计。
        /// </summary>
        public static List<Bar> Bars(MarketStock stock, int ktype)
        {
            var minutes = new[] { 1, 5, 15, 30, 60, 240 };
            if (ktype >= 1 && ktype <= 6)
            {
                var cumulative = ktype != 3 && ktype != 4;
                return stock.Days.SelectMany(day =>
                {
                    var bars = Minutes(day).Select((m, i) => new { m, i }).GroupBy(x => x.i / minutes[ktype - 1])
                        .Select(g => Merge(g.Select(x => x.m).ToList())).ToList();
                    for (int i = 1; cumulative && i < bars.Count; i++)
                    {
                        bars[i].Volume += bars[i - 1].Volume;
                        bars[i].Turnover += bars[i - 1].Turnover;
                    }
                    return bars;
                }).ToList();
            }
            if (ktype == 7 || ktype == 9)
            {
                return stock.Days.GroupBy(day =>
                {
                    var date = DateTimeOffset.FromUnixTimeMilliseconds(day.Time).LocalDateTime.Date;
                    return ktype == 9 ? date.Year * 100 + date.Month : (int)(date.AddDays(-(((int)date.DayOfWeek + 6) % 7)) - DateTime.MinValue).TotalDays;
                }).Select(g => Merge(g.ToList())).ToList();
            }
            return stock.Days;
        }

        private static Bar Merge(List<Bar> bars)
        {
            return new Bar
            {
                Time = bars.Last().Time, Open = bars.First().Open, Close = bars.Last().Close, LastClose = bars.First().LastClose,
                High = bars.Max(b => b.High), Low = bars.Min(b => b.Low), Volume = bars.Sum(b => b.Volume), Turnover = bars.Sum(b => b.Turnover)
            };
        }

        private void OnMarketPacket(Link link, short kind, byte command, int sessionId, byte[] body)
        {
            if (kind == LoginKind || body.Length == 0)
            {
                // 登录时记下用户，图表同步按用户转给同一直播间里的人
                if (kind == LoginKind) int.TryParse(new Body(body).Str32(), out link.UserId);
                return;
            }
            switch (kind)
            {
                case KLineKind:
                    var kline = JsonNode.Parse(Encoding.UTF8.GetString(body));
                    link.Send(kind, Response, sessionId, KLineAnswer(kline));
                    // 取已知股票最近的K线时，随后推送当前这根K线的实时行情（1～6 分钟线及日线）
                    var types = new[] { "1m", "5m", "15m", "30m", "60m", "240m", null, "day" };
                    int ktype = Int(kline, "ktype");
                    if ((long)kline["ktime"] == 0 && ktype >= 1 && ktype <= 8 && types[ktype - 1] != null && MarketStocks.ContainsKey(Str(kline, "kcode")))
                    {
                        var stock = MarketStocks[Str(kline, "kcode")];
                        var bar = Bars(stock, ktype).Last();
                        link.Send(kind, ServerPush, sessionId, new Body().Str16(types[ktype - 1]).Str32(new JsonObject
                        {
                            ["code"] = stock.Code, ["quoteTime"] = bar.Time, ["open"] = bar.Open, ["high"] = bar.High, ["low"] = bar.Low,
                            ["close"] = bar.Close, ["lastClose"] = bar.LastClose, ["volume"] = bar.Volume, ["turnover"] = bar.Turnover
                        }.ToJsonString()).ToArray());
                    }
                    break;
                case TimeSharingKind:
                    var timeSharing = JsonNode.Parse(Encoding.UTF8.GetString(body));
                    link.Send(kind, Response, sessionId, TimeSharingAnswer(timeSharing));
                    // 已知股票要求实时数据时，随后推送最近一日的最后一个分时点
                    if (Int(timeSharing, "focus") == 1 && MarketStocks.ContainsKey(Str(timeSharing, "kind")))
                    {
                        var stock = MarketStocks[Str(timeSharing, "kind")];
                        var day = stock.Days.Last();
                        var minute = Minutes(day).Last();
                        var point = new JsonArray(new JsonObject
                        {
                            ["quoteTime"] = minute.Time, ["last"] = minute.Close, ["volume"] = day.Volume, ["turnover"] = day.Turnover,
                            ["totalbidvol"] = day.Volume / 2, ["totalaskvol"] = day.Volume - day.Volume / 2
                        });
                        link.Send(kind, ServerPush, sessionId, new Body().Str16(stock.Code).Str32(new JsonObject
                        {
                            ["tradeDate"] = day.Time, ["lastClose"] = day.LastClose, ["high"] = day.High, ["low"] = day.Low, ["detail"] = point.ToJsonString()
                        }.ToJsonString()).ToArray());
                    }
                    break;
                case LiveMarketKind:
                    var request = new Body(body);
                    request.Byte();
                    request.Int32();
                    var codes = new List<string>();
                    while (!request.AtEnd)
                    {
                        request.Int32();
                        codes.Add(request.Str16());
                    }
                    link.Send(kind, ServerPush, sessionId, Quotes(codes.Where(MarketStocks.ContainsKey).Select(c => MarketStocks[c]).ToList(), true));
                    break;
                case IndexKind:
                    link.Send(kind, ServerPush, sessionId, Quotes(MarketStocks.Values.Where(s => s.IsIndex).ToList(), false));
                    break;
                case SyncKind:
                case MarketWideSyncKind:
                    // 图表同步：去掉代码后转给同一直播间里的其他人
                    var sync = new Body(body);
                    sync.Str16();
                    RelayToRoom(link, kind, sync.RestBytes());
                    break;
                case CaptureKind:
                    RelayToRoom(link, kind, body);
                    break;
                case DealStreamKind:
                    var query = JsonNode.Parse(Encoding.UTF8.GetString(body));
                    link.Send(kind, ServerPush, sessionId, DealStream(Stock(Str(query, "kcode")), Int(query, "knum", 100)));
                    break;
            }
        }

        /// <summary>
        /// 不认识的代码当作没有数据的股票，答复为空（如行情请求），连接不断
        /// </summary>
        private MarketStock Stock(string code)
        {
            MarketStock stock;
            return MarketStocks.TryGetValue(code, out stock) ? stock : new MarketStock { Code = code };
        }

        /// <summary>
        /// ktime 为 0 取最近 knum 根；否则 korder 为 1 时取 ktime 及以后，其余取 ktime 及以前
        /// </summary>
        private byte[] KLineAnswer(JsonNode q)
        {
            var stock = Stock(Str(q, "kcode"));
            int ktype = Int(q, "ktype"), count = Int(q, "knum");
            long time = (long)q["ktime"];
            var bars = Bars(stock, ktype);
            if (time != 0 && Int(q, "korder") == 1)
            {
                bars = bars.Where(b => b.Time >= time).Take(count).ToList();
            }
            else
            {
                bars = bars.Where(b => time == 0 || b.Time <= time).ToList();
                bars = bars.Skip(Math.Max(0, bars.Count - count)).ToList();
            }
            var answer = new Body().Put((byte)stock.Market).Str16(stock.Code).Put((byte)ktype).Put(bars.Count);
            foreach (var bar in bars)
            {
                answer.Put(bar.Time).Put(bar.Open).Put(bar.High).Put(bar.Low).Put(bar.Close).Put(bar.LastClose).Put(bar.Volume).Put(bar.Turnover);
            }
            return answer.ToArray();
        }

        /// <summary>
        /// offset+1 个交易日（ttime 为 0 时为最近的，否则为 ttime 及以前的），旧的在前
        /// </summary>
        private byte[] TimeSharingAnswer(JsonNode q)
        {
            var stock = Stock(Str(q, "kind"));
            long time = (long)q["ttime"];
            var days = stock.Days.Where(d => time == 0 || d.Time <= time).Reverse().Take(Int(q, "offset") + 1).Reverse().ToList();
            var list = new JsonArray();
            foreach (var day in days)
            {
                long volume = 0, turnover = 0;
                var points = new JsonArray();
                foreach (var minute in Minutes(day))
                {
                    volume += minute.Volume;
                    turnover += minute.Turnover;
                    points.Add(new JsonObject
                    {
                        ["quoteTime"] = minute.Time, ["last"] = minute.Close, ["volume"] = volume, ["turnover"] = turnover,
                        ["totalbidvol"] = volume / 2, ["totalaskvol"] = volume - volume / 2
                    });
                }
                list.Add(new JsonObject
                {
                    ["tradeDate"] = day.Time, ["lastClose"] = day.LastClose, ["high"] = day.High, ["low"] = day.Low, ["detail"] = points.ToJsonString()
                });
            }
            return new Body().Put((byte)stock.Market).Str16(stock.Code).Put((byte)Int(q, "ttype")).Put(days.Count).Str32(list.ToJsonString()).ToArray();
        }

        /// <summary>
        /// 最近一日的行情；股票另有以收盘价为中心、每档 0.01 的五档盘口
        /// </summary>
        private static byte[] Quotes(List<MarketStock> stocks, bool withOrderBook)
        {
            var answer = new Body().Put(stocks.Count);
            foreach (var stock in stocks)
            {
                var day = stock.Days.Last();
                answer.Put(stock.Market).Str16(stock.Code).Str16(stock.Name).Put(day.Time)
                    .Put(day.Close).Put(day.High).Put(day.Low).Put(day.Open).Put(day.LastClose);
                if (!withOrderBook)
                {
                    answer.Put(day.Volume).Put(day.Turnover);
                    continue;
                }
                for (int side = -1; side <= 1; side += 2)
                {
                    for (int level = 1; level <= 5; level++)
                    {
                        answer.Put((float)Math.Round(day.Close + side * 0.01 * level, 2)).Put((int)(day.Volume / 1000 / (level + 1)));
                    }
                }
                answer.Put(240).Put(day.Volume).Put(day.Turnover).Put(day.Volume / 2).Put(day.Volume - day.Volume / 2)
                    .Put((float)Math.Round(day.LastClose * 1.1, 2)).Put((float)Math.Round(day.LastClose * 0.9, 2));
            }
            return answer.ToArray();
        }

        /// <summary>
        /// 最近一日的最后 count 笔成交（每分钟一笔），明细以 GZip 压缩
        /// </summary>
        private static byte[] DealStream(MarketStock stock, int count)
        {
            var minutes = stock.Days.Count == 0 ? new List<Bar>() : Minutes(stock.Days.Last());
            var ticks = minutes.Select((m, i) => new { m, i }).Skip(Math.Max(0, minutes.Count - count)).ToList();
            var items = new Body();
            foreach (var tick in ticks)
            {
                items.Put(tick.i).Put(tick.m.Close).Put((int)(tick.m.Volume / 100)).Put((int)tick.m.Turnover).Put(tick.m.Time)
                    .Put(tick.m.Close >= tick.m.Open ? 1 : 2);
            }
            var zipped = new MemoryStream();
            using (var zip = new GZipStream(zipped, CompressionMode.Compress))
            {
                var raw = items.ToArray();
                zip.Write(raw, 0, raw.Length);
            }
            return new Body().Put((byte)stock.Market).Str16(stock.Code).Put(ticks.Count).Put(zipped.ToArray()).ToArray();
        }

        /// <summary>
        /// 包体以房间号（int64）开头：转给在该直播间里的其他用户的行情连接
        /// </summary>
        private void RelayToRoom(Link sender, short kind, byte[] body)
        {
            var room = (int)System.Buffers.Binary.BinaryPrimitives.ReadInt64BigEndian(body);
            var members = Links.Where(l => l.Port == LivePort && l.RoomId == room && room != 0).Select(l => l.UserId).ToList();
            foreach (var link in Links.Where(l => l.Port == MarketPort && l != sender && l.UserId != sender.UserId && members.Contains(l.UserId)))
            {
                link.Send(kind, ServerPush, 1, body);
            }
        }
    }
}
