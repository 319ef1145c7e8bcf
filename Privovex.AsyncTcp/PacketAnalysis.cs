/*
 * Builds and parses the binary messages exchanged with the server. An outgoing request starts as a
 * model, which becomes a body of fixed-width fields, length-prefixed UTF-8 strings from
 * PackString, or serialized JSON. PackWholeRequestPacket then puts a 15-byte network header and an
 * 8-byte business header in front of that body. For incoming data, UnpackHead and
 * UnPackWholePacketHead read the headers, and the Unpack methods read bodies by walking a
 * PacketDataUntil reader from offset 0 in a fixed field order, passing most lengths and counts
 * they read through CheckLength. The only shared state is the seed counter behind GetSessionId,
 * which RequestKLine and RequestTimeSharing use to stamp their headers.
 */
using Privovex.Log4net;
using Privovex.Models;
using Privovex.Models.Market;
using Privovex.Utilities.Common;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;

namespace Privovex.AsyncTcp
{
    /// <summary>
    /// 网络连接服务器之封包解包类，按照业务协议进行拆分封包或合成。
    /// </summary>
    public class PacketAnalysis
    {
        /// <summary>
        /// 整数类型
        /// </summary>
        public enum IntType
        {
            /// <summary>
            /// 两位整数
            /// </summary>
            Two = 2,
            /// <summary>
            /// 四位整数
            /// </summary>
            Four = 4,
        }

        /// <summary>
        /// 区分请求的唯一标识序列
        /// </summary>
        private int seed;

        /// <summary>
        /// 获取SessionId
        /// </summary>
        /// <returns>SessionId</returns>
        private int GetSessionId()
        {
            // Interlocked.Increment makes the read-add-store atomic, so concurrent callers each
            // get a distinct value. Since seed starts at 0, the first Id is 1 and the second is 2,
            // and after int.MaxValue the counter wraps to int.MinValue.
            return Interlocked.Increment(ref seed);
        }

        /// <summary>
        /// 校验数据包中给出的长度或数量不超出数据包本身的范围
        /// </summary>
        /// <param name="length">数据包中给出的长度或数量</param>
        /// <param name="data">所在的数据包</param>
        /// <returns>校验后的长度或数量</returns>
        private static int CheckLength(int length, byte[] data)
        {
            // Bounds a length or count read from the packet against the whole array, not against
            // the bytes left after the reader's position. With a 16-byte array, 20 or -1 throw
            // while 16 passes.
            if (length < 0 || length > data.Length)
            {
                throw new ArgumentOutOfRangeException("length", "数据包中的长度或数量超出了数据包的范围。");
            }

            // The value comes back unchanged, so the check can sit inline around a PacketGetInt16
            // or PacketGetInt32 call inside an object initializer.
            return length;
        }

        #region 方法区

        #region 封包方法列表
        /// <summary>
        /// 封装网络包头
        /// </summary>
        /// <param name="head">包头对象</param>
        /// <returns>打好的包</returns>
        public byte[] PackHead(PacketHead head)
        {
            // The header holds the start marker (4 bytes), command (1), session Id (4), total
            // length (4), packet count (1) and packet order (1). At the widths the setter names
            // give, these fill exactly 15 bytes, the size UnpackHead requires and reads back in
            // the same order.
            byte[] result = new byte[15];
            PacketDataUntil du = new PacketDataUntil(result, 0);

            // Writes the marker taken from the object, whereas the overload below always writes
            // the constant 0xCAFEBABE.
            du.PacketSetUInt32(head.PacketStart);
            du.PacketSetInt8(head.Command);
            du.PacketSetInt32(head.SessionId);
            du.PacketSetInt32(head.TotalLength);
            du.PacketSetInt8(head.PacketCount);
            du.PacketSetInt8(head.PacketOrder);

            return result;
        }

        /// <summary>
        /// 封装网络包头
        /// </summary>
        /// <param name="command">命令(CommandRequest or CommandResponse or Synchronous or ServerPush or Heartbeat)</param>
        /// <param name="sessionId">客户端SessionId</param>
        /// <param name="length">整包长度(含包头)</param>
        /// <param name="count">包数量</param>
        /// <param name="order">包序号</param>
        /// <returns>打好的包</returns>
        public byte[] PackHead(byte command, int sessionId, int length, byte count = 1, byte order = 0)
        {
            // Same layout as the overload above, but every field comes from the arguments, with
            // count 1 and order 0 by default.
            byte[] result = new byte[15];
            PacketDataUntil du = new PacketDataUntil(result, 0);

            // Fixed start marker; every header built by this overload, including all those from
            // PackWholeRequestPacket, begins with it.
            du.PacketSetUInt32(0xCAFEBABE);
            du.PacketSetInt8(command);
            du.PacketSetInt32(sessionId);
            // The length is written as given. PackWholeRequestPacket passes the body length plus
            // the 8-byte business header, so a 10-byte body gives 18.
            du.PacketSetInt32(length);
            du.PacketSetInt8(count);
            du.PacketSetInt8(order);

            return result;
        }

        /// <summary>
        /// 将业务体拆分成包体包头和业务体
        /// </summary>
        /// <param name="packetLength">业务体长度</param>
        /// <param name="type">业务类型</param>
        /// <param name="isEncrypted">是否加密标志</param>
        /// <param name="isZipped">是否压缩标志</param>
        /// <returns>业务包头</returns>
        public byte[] PackBusiness(int packetLength, short type, byte isEncrypted = 0, byte isZipped = 0)
        {
            // The business header holds the length (4 bytes), type (2), encrypted flag (1) and
            // zipped flag (1), 8 bytes in total.
            byte[] result = new byte[8];
            PacketDataUntil du = new PacketDataUntil(result, 0);

            // The stored length counts this 8-byte header as well as the body, so a 10-byte body
            // is written as 18 and an empty body as 8.
            du.PacketSetInt32(packetLength + 8);
            du.PacketSetInt16(type);
            du.PacketSetInt8(isEncrypted);
            du.PacketSetInt8(isZipped);

            return result;
        }

        /// <summary>
        /// 根据业务内容分别装包体包头或封业务包完整包
        /// 包体包头 + 业务包(包体为空时只装包体包头)
        /// </summary>
        /// <param name="businessData">业务体</param>
        /// <param name="businessType">业务类型</param>
        /// <param name="sessionId">包体包头中表示`序列号`的数据</param>
        /// <param name="commandType">包体包头中表示`参数区分`的数据</param>
        /// <returns>拼装后的数据包</returns>
        public byte[] PackWholeRequestPacket(byte[] businessData, short businessType, int sessionId = 1, byte commandType = 1)
        {
            // Only the body length is needed here, because the header bytes are built first and
            // the body is appended unchanged afterwards. Both flags are passed as 0, so no request
            // built through this method is marked encrypted or zipped.
            byte[] packetBusinessContent = PackBusiness(businessData.Length, businessType, 0, 0);
            // The total length is the body plus the 8-byte business header; count 1 and order 0
            // describe a single unsplit packet.
            byte[] packetBusinessHead = PackHead(commandType, sessionId, businessData.Length + packetBusinessContent.Length, 1, 0);

            // The parts are joined as network header, business header, body: 15 + 8 + body bytes,
            // e.g. 33 bytes for a 10-byte body. A null businessData would already have thrown at
            // businessData.Length above.
            return Common.ConcatArray(packetBusinessHead, packetBusinessContent, businessData);
        }


        #endregion

        #region 解包方法列表
        /// <summary>
        /// 解析网络包之包头
        /// </summary>
        /// <param name="readedData">接收到的完整数据（包头 + 业务包）</param>
        /// <returns>包头对象</returns>
        /// <exception cref="ArgumentException">数据包长度错误</exception>
        public PacketHead UnpackHead(byte[] readedData)
        {
            // Rejects anything shorter than the fixed header before any field is read.
            if (readedData.Length < 15)
            {
                throw new ArgumentException(
                    string.Format("数据包长度错误，至少需要{0}位。", 15));
            }

            PacketDataUntil du = new PacketDataUntil(readedData, 0);

            // C# evaluates object-initializer members in the order written, so this order is the
            // wire order and must mirror PackHead.
            PacketHead result = new PacketHead
            {
                PacketStart = du.PacketGetUInt32(),
                Command = du.PacketGetInt8(),
                SessionId = du.PacketGetInt32(),
                TotalLength = du.PacketGetInt32(),
                PacketCount = du.PacketGetInt8(),
                PacketOrder = du.PacketGetInt8()
            };

            return result;
        }

        /// <summary>
        /// 当完整的业务包为响应包时，返回刻度表示业务包状态的那个字节
        /// 如果不是完整的业务包响应包，返回数据源原始字节
        /// </summary>
        /// <param name="readedData">完整的数据包</param>
        /// <param name="index">数据包读取下标位置</param>
        /// <param name="exception">异常输出</param>
        /// <returns>刻度表示业务包状态的那个字节</returns> 
        public int UnpackHeadState(byte[] readedData, int index, out string exception)
        {
            // Rejects only an index past the end; an index equal to the length passes this check.
            if (readedData.Length < index)
            {
                throw new ArgumentOutOfRangeException("业务包状态数组的索引超出了数组的范围。");
            }

            exception = "";
            var du = new PacketDataUntil(readedData, index);

            // State 0 means success, and no further bytes are read. Any other value is followed by
            // an Int32 length and that many UTF-8 bytes of message text.
            var state = du.PacketGetInt8();
            if (state != 0)
            {
                int length = du.PacketGetInt32();

                // Subtracting the state byte and the 4-byte length leaves the bytes available for
                // the text. With 30 bytes and index 15 that is 10, so a stated length of 12 throws
                // while 10 passes.
                if (length < 0 || readedData.Length - index - 1 - 4 < length)
                {
                    throw new ArgumentOutOfRangeException("表示业务包错误提示信息的数据包长度不够。");
                }

                byte[] message = du.PacketGetBuf(length);
                exception = System.Text.Encoding.UTF8.GetString(message);
            }

            // exception stays empty on success, so callers can test just the returned state.
            return state;
        }

        /// <summary>
        /// 解析网络包之业务包头
        /// </summary>
        /// <param name="readedData">接收到的完整数据（包头 + 业务包）</param>
        /// <param name="index">数据包读取下标位置</param>
        /// <returns>业务包头对象</returns>
        public PacketBusinessHead UnpackBusinessHead(byte[] readedData, int index)
        {
            // No length check here; the caller picks index, and UnPackWholePacketHead passes 16,
            // just after the state byte.
            PacketDataUntil du = new PacketDataUntil(readedData, index);

            PacketBusinessHead result = new PacketBusinessHead
            {
                PacketLength = du.PacketGetInt32(),
                Kind = du.PacketGetInt16(),
                IsEncrypted = du.PacketGetInt8(),
                IsZipped = du.PacketGetInt8()
            };

            return result;
        }

        /// <summary>
        /// 解包数据包头
        /// </summary>
        /// <param name="data">数据</param>
        /// <returns>分别解包头和业务包头</returns>
        /// <exception cref="Exception">包头的业务状态不为完成</exception>
        public Tuple<PacketHead, PacketBusinessHead> UnPackWholePacketHead(byte[] data)
        {
            string exception;
            int index = 0;

            // UnpackHead throws if fewer than 15 bytes arrive.
            var head = UnpackHead(data);
            index = index + 15;

            // Responses carry a state byte at offset 15, which requests from
            // PackWholeRequestPacket do not have. A nonzero state aborts with the server's text as
            // the exception message.
            if (UnpackHeadState(data, index, out exception) != 0)
            {
                throw new Exception(exception);
            }

            // Skips the single state byte; on success nothing else sits between it and the
            // business header.
            index = index + 1;

            var business = UnpackBusinessHead(data, index);

            // The pair holds the network header first and the business header second; body bytes
            // are not parsed here.
            return Tuple.Create(head, business);
        }
        #endregion

        #region  自选股行情分布

        /// <summary>
        /// 转换自选股行情请求为通讯协议的数据
        /// </summary>
        /// <param name="market">自选股行情请求</param>
        /// <returns>通讯协议格式的数据</returns>
        private byte[] PackLiveMarket(ClientRequestLiveMarket market)
        {
            // Stock entries are collected first because the body size is only known after every
            // code has been encoded. A null Stocks throws NullReferenceException at the foreach.
            var result = new List<byte>();

            foreach (var stock in market.Stocks)
            {
                // Each entry is a 4-byte market number followed by a code with a 2-byte length
                // prefix, so code "ABC" adds 4 + 2 + 3 = 9 bytes.
                var markets = new byte[4];
                var du = new PacketDataUntil(markets, 0);
                du.PacketSetInt32(stock.Market);
                result.AddRange(markets);

                result.AddRange(this.PackString(IntType.Two, stock.Code));
            }


            // The body is IsReceive (1 byte), then KindNumber (4 bytes), then the entries, so one
            // 9-byte entry gives a 14-byte body.
            var body = new byte[1 + 4 + result.Count];
            var writer = new PacketDataUntil(body, 0);
            writer.PacketSetInt8(market.IsReceive);
            writer.PacketSetInt32(market.KindNumber);
            // The entries are copied in exactly as encoded above, with no further count or length
            // before them.
            writer.PacketSetBuf(result.ToArray());

            return body;
        }
        #endregion


        #region 具体业务协议接口
        /// <summary>
        /// 将用户登录的业务请求体组装成数据包
        /// </summary>
        /// <param name="userId">用户Id</param>
        /// <param name="sessionId">SessionId</param>
        /// <returns>完整的数据包</returns>
        public byte[] RequestLogin(string userId, int sessionId)
        {
            // The body is only the user Id with a 4-byte length prefix; the header gets session Id
            // 1 and the request command type.
            byte[] businessData = PackString(IntType.Four, userId);
            return PackWholeRequestPacket(businessData, (short)GlobalDefines.Command.Login, 1, (byte)GlobalDefines.CommandType.Request);
        }

        /// <summary>
        /// 将查询 K 线图的请求转换成网络数据包
        /// </summary>
        /// <param name="data">请求的数据</param>
        /// <param name="sessionId">SessionId</param>
        /// <returns>完整的数据包</returns>
        public byte[] RequestKLine(KLineRequest data, out int sessionId)
        {
            // The body is the request serialized to JSON and encoded as UTF-8 without a length
            // prefix; the business header's length field is what bounds it.
            byte[] businessData = System.Text.Encoding.UTF8.GetBytes(HandleJson.SerializeJson(data));
            // A fresh Id from the shared counter is written into the header and handed back
            // through out, so the caller holds the same value the header carries.
            sessionId = GetSessionId();

            return PackWholeRequestPacket(businessData, (short)GlobalDefines.Command.RequestKLineData, sessionId, (byte)GlobalDefines.CommandType.Request);
        }

        /// <summary>
        /// 将获取指数的数据转换为通讯格式
        /// </summary>
        /// <param name="index">Json格式的数据</param>
        /// <param name="sessionId">会话Id</param>
        /// <returns>通讯格式的指数数据</returns>
        public byte[] RequestIndexData(IndexRequest index, int sessionId)
        {
            // The body is a single byte; the header falls back to the defaults, session Id 1 and
            // command type 1.
            byte[] businessData = new[] { index.IsReceived };
            return PackWholeRequestPacket(businessData, (short)GlobalDefines.Command.RequestIndexData);
        }

        /// <summary>
        /// 将获取自选股行情数据的数据转换为通讯格式
        /// </summary>
        /// <param name="market">Json格式的数据</param>
        /// <param name="sessionId">会话Id</param>
        /// <returns>通讯格式的自选股数据</returns>
        public byte[] RequestLiveMarket(ClientRequestLiveMarket market, int sessionId)
        {
            // The layout comes from PackLiveMarket, and the header takes the same defaults as
            // RequestIndexData.
            var businessData = this.PackLiveMarket(market);

            return PackWholeRequestPacket(businessData, (short)GlobalDefines.Command.RequestLiveMarketDetail);
        }

        /// <summary>
        /// 转换获取成交明细的请求
        /// </summary>
        /// <param name="data">行情请求</param>
        /// <param name="sessionId">会话Id</param>
        /// <returns>通讯格式的请求</returns>
        public byte[] RequestDealStreamData(RequestDealStream data, int sessionId)
        {
            // Same JSON-as-UTF-8 body as RequestKLine, but the header gets the default session Id
            // 1 rather than a counter value.
            var businessData = System.Text.Encoding.UTF8.GetBytes(HandleJson.SerializeJson(data));

            return PackWholeRequestPacket(businessData, (short)GlobalDefines.Command.RequestDealStream);
        }

        /// <summary>
        /// 转换心跳数据为通讯格式
        /// </summary>
        /// <param name="sessionId">会话Id</param>
        /// <returns>通讯格式的数据</returns>
        public byte[] RequestHeartbeat(int sessionId = 1)
        {
            // An empty body still yields a full 23-byte packet: the 15-byte header plus an 8-byte
            // business header whose length field reads 8.
            var businessData = new byte[0];

            // The business type is the literal 10005, and the third argument puts 2 into the
            // header's session Id field.
            return PackWholeRequestPacket(businessData, 10005, 2);
        }

        /// <summary>
        /// 装配会话管理的通讯格式
        /// </summary>
        /// <param name="session">会话数据</param>
        /// <param name="sessionId">会话Id</param>
        /// <returns>通讯状态的会话数据</returns>
        public byte[] RequestLiveSession(LiveSessionManagement session, int sessionId = 1)
        {
            // A JSON body like the other serialized requests, but the business type comes from
            // RequestDataLive.LiveSessionKind rather than the Command enum.
            var businessData = System.Text.Encoding.UTF8.GetBytes(HandleJson.SerializeJson(session));

            return PackWholeRequestPacket(businessData, RequestDataLive.LiveSessionKind);
        }

        /// <summary>
        /// 转换发送同步数据到直播室的请求
        /// </summary>
        /// <param name="info">同步数据</param>
        /// <param name="drawingType">绘图数据类型</param>
        /// <returns>通讯格式的包</returns>
        public byte[] SendSynchronousData(SynchronousInfo info, GlobalDefines.DrawingType drawingType)
        {
            // Each string is encoded with its prefix first so the body size can be computed; the
            // two long strings get 4-byte prefixes and the code a 2-byte one.
            byte[] syncDataBytes = PackString(IntType.Four, info.SynchronousData);
            byte[] userIdBytes = PackString(IntType.Four, info.UserId);
            byte[] codeBytes = PackString(IntType.Two, info.Code);

            // 8 is the room Id and 4 the synchronization count. With a 5-byte code field, a 6-byte
            // user field and a 20-byte data field, the body is 43 bytes.
            var businessData = new byte[8 + userIdBytes.Length + syncDataBytes.Length + codeBytes.Length + 4];
            PacketDataUntil du = new PacketDataUntil(businessData, 0);
            // The write order is code, room Id, user Id, count, data. UnPackSynchronizationData
            // reads pushed data that starts at the room Id and has no code field.
            du.PacketSetBuf(codeBytes);
            du.PacketSetLong64(info.RoomId);
            du.PacketSetBuf(userIdBytes);
            du.PacketSetInt32(info.SynchronizationCount);
            du.PacketSetBuf(syncDataBytes);

            // Only MarketWideTrends selects the market-wide command; every other drawing type goes
            // out as individual-stock data.
            GlobalDefines.Command command = drawingType == GlobalDefines.DrawingType.MarketWideTrends
                ? GlobalDefines.Command.SendMarketWideSyncData
                : GlobalDefines.Command.SendIndividualStockSyncData;

            // The header takes the default session Id 1 and command type 1.
            return PackWholeRequestPacket(businessData, (short)command);
        }

        /// <summary>
        /// 转换发送屏幕数据为通讯格式的数据
        /// </summary>
        /// <param name="data">屏幕数据</param>
        /// <returns>通讯格式的数据</returns>
        public byte[] SendCaptureScreenData(CaptureScreenData data)
        {
            // The user Id gets a 4-byte length prefix; the image bytes get none, because their
            // length travels in BufferSize.
            byte[] user = PackString(IntType.Four, data.UserId);

            // 8 is for the room Id and 4 for BufferSize, so a 10-byte user field and a 1000-byte
            // image give 1022 bytes.
            int allBytesLength = 8 + user.Length + data.ImageBytes.Length + 4;
            var businessData = new byte[allBytesLength];
            var du = new PacketDataUntil(businessData, 0);

            du.PacketSetLong64(data.RoomId);
            du.PacketSetBuf(user);
            // BufferSize is written as set on the object, not taken from ImageBytes.Length.
            // UnpackCaptureScreenData reads that many image bytes, so the two must match for the
            // layout to round-trip.
            du.PacketSetInt32(data.BufferSize);
            du.PacketSetBuf(data.ImageBytes);

            return PackWholeRequestPacket(businessData, (short)GlobalDefines.Command.SendCaptureScreenData);
        }

        /// <summary>
        /// 当前播放状态数据转换为服务器通讯格式
        /// </summary>
        /// <param name="broadcastState">播报数据</param>
        /// <returns>通讯格式的数据</returns>
        public byte[] SendCurrentBroadcastTypeData(BroadcastTypeData broadcastState)
        {
            // A fixed 12-byte body: the 8-byte room Id, then the 4-byte broadcast type, the layout
            // UnpackBroadcastTypeData reads.
            var businessData = new byte[8 + 4];
            var du = new PacketDataUntil(businessData, 0);
            du.PacketSetLong64(broadcastState.RoomId);
            du.PacketSetInt32(broadcastState.BroadcastType);

            return this.PackWholeRequestPacket(businessData, (short)GlobalDefines.Command.SendBroadcastTypeData);
        }
        #endregion
        #region 服务器主动推送协议解析

        /// <summary>
        /// 将从服务器推送过来的同步数据转换成可识别的数据
        /// </summary>
        /// <param name="data">服务器推来的数据</param>
        /// <returns>返回同步数据实体</returns>
        public SynchronousInfo UnPackSynchronizationData(byte[] data)
        {
            // Reads the room Id, a 4-byte-prefixed user Id, the count, then 4-byte-prefixed data;
            // the initializer order is the read order.
            PacketDataUntil du = new PacketDataUntil(data, 0);

            return new SynchronousInfo
            {
                RoomId = du.PacketGetLong64(),
                UserId = Encoding.UTF8.GetString(du.PacketGetBuf(CheckLength(du.PacketGetInt32(), data))),
                SynchronizationCount = du.PacketGetInt32(),
                SynchronousData = Encoding.UTF8.GetString(du.PacketGetBuf(CheckLength(du.PacketGetInt32(), data))),
            };
        }

        /// <summary>
        /// 转换服务器返回的行情数据为可解析的实体
        /// </summary>
        /// <param name="data">通讯协议格式的行情数据</param>
        /// <returns>行情数据实体</returns>
        public List<Stock.StockInfo> UnpackLiveMarket(byte[] data)
        {
            // The layout is a 4-byte count, then that many stock records back to back with no
            // per-record length.
            PacketDataUntil du = new PacketDataUntil(data, 0);

            // A count below 0 or above data.Length throws before the loop; a count of 0 returns an
            // empty list.
            int count = CheckLength(du.PacketGetInt32(), data);
            List<Stock.StockInfo> result = new List<Stock.StockInfo>();

            for (var i = 0; i < count; i++)
            {
                // Each record is 160 fixed bytes plus the code and name text: market 4, two 2-byte
                // prefixes, timestamp 8 and five prices 20, twenty bid/ask values 80, trade number
                // 4, four 8-byte totals 32, and two limit prices 8. The property order here is the
                // read order.
                var stock = new Stock.StockInfo
                {
                    MarketType = du.PacketGetInt32(),
                    Code = Encoding.UTF8.GetString(du.PacketGetBuf(CheckLength(du.PacketGetInt16(), data))),
                    CodeName = Encoding.UTF8.GetString(du.PacketGetBuf(CheckLength(du.PacketGetInt16(), data))),
                    KLineInfo = new KLineInfo
                    {
                        Timestamp = du.PacketGetLong64(),
                        LastPrice = du.PacketGetFloat32(),
                        MaxPrice = du.PacketGetFloat32(),
                        MinPrice = du.PacketGetFloat32(),
                        OpeningPrice = du.PacketGetFloat32(),
                        LastClosedPrice = du.PacketGetFloat32(),
                    },
                    FiveRecords = new Stock.HandicapFiveRecords
                    {
                        Buy1 = du.PacketGetFloat32(),
                        BuyVolume1 = du.PacketGetInt32(),
                        Buy2 = du.PacketGetFloat32(),
                        BuyVolume2 = du.PacketGetInt32(),
                        Buy3 = du.PacketGetFloat32(),
                        BuyVolume3 = du.PacketGetInt32(),
                        Buy4 = du.PacketGetFloat32(),
                        BuyVolume4 = du.PacketGetInt32(),
                        Buy5 = du.PacketGetFloat32(),
                        BuyVolume5 = du.PacketGetInt32(),
                        Sell1 = du.PacketGetFloat32(),
                        SellVolume1 = du.PacketGetInt32(),
                        Sell2 = du.PacketGetFloat32(),
                        SellVolume2 = du.PacketGetInt32(),
                        Sell3 = du.PacketGetFloat32(),
                        SellVolume3 = du.PacketGetInt32(),
                        Sell4 = du.PacketGetFloat32(),
                        SellVolume4 = du.PacketGetInt32(),
                        Sell5 = du.PacketGetFloat32(),
                        SellVolume5 = du.PacketGetInt32()
                    },
                    TradeNumber = du.PacketGetInt32(),
                    Volume = du.PacketGetLong64(),
                    Turnover = du.PacketGetLong64(),
                    TotalBidVolume = du.PacketGetLong64(),
                    TotalAskVolume = du.PacketGetLong64(),
                    HighLimited = du.PacketGetFloat32(),
                    LowLimited = du.PacketGetFloat32(),
                };

                result.Add(stock);
            }

            return result;
        }

        /// <summary>
        /// 解析主推的指数数据
        /// </summary>
        /// <param name="data">数据包</param>
        /// <returns>返回指数数据集合</returns>
        public List<Stock.StockBaseInfo> UnpackLiveIndexMarket(byte[] data)
        {
            var result = new List<Stock.StockBaseInfo>();
            var du = new PacketDataUntil(data, 0);
            // Same count rule as UnpackLiveMarket.
            var count = CheckLength(du.PacketGetInt32(), data);
            for (var i = 0; i < count; i++)
            {
                // Index records are shorter, 52 fixed bytes plus code and name: market 4, prefixes
                // 4, timestamp 8, five prices 20, then volume and turnover 16.
                var info = new Stock.StockBaseInfo
                {
                    MarketType = du.PacketGetInt32(),
                    Code = Encoding.UTF8.GetString(du.PacketGetBuf(CheckLength(du.PacketGetInt16(), data))),
                    CodeName = Encoding.UTF8.GetString(du.PacketGetBuf(CheckLength(du.PacketGetInt16(), data))),
                    KLineInfo = new KLineInfo
                    {
                        Timestamp = du.PacketGetLong64(),
                        LastPrice = du.PacketGetFloat32(),
                        MaxPrice = du.PacketGetFloat32(),
                        MinPrice = du.PacketGetFloat32(),
                        OpeningPrice = du.PacketGetFloat32(),
                        LastClosedPrice = du.PacketGetFloat32(),
                        Volume = du.PacketGetLong64(),
                        Turnover = du.PacketGetLong64(),
                    }
                };
                result.Add(info);
            }
            return result;
        }

        /// <summary>
        /// 转换返回的K线数据
        /// </summary>
        /// <param name="data">通讯协议的K线数据</param>
        /// <returns>K线实体</returns>
        public KLineResponse UnpackKLine(byte[] data)
        {
            var du = new PacketDataUntil(data, 0);

            // The header is a 1-byte market, a 2-byte-prefixed code, a 1-byte K-line type, and
            // then a 4-byte count of bars.
            var result = new KLineResponse
            {
                MarketType = du.PacketGetInt8(),
                Code = Encoding.UTF8.GetString(du.PacketGetBuf(CheckLength(du.PacketGetInt16(), data))),
                KType = du.PacketGetInt8()
            };

            // The count is bounded by the whole array; 0 leaves KLineData as an empty list rather
            // than null.
            var count = CheckLength(du.PacketGetInt32(), data);
            result.KLineData = new List<KLineInfo>();
            for (int i = 0; i < count; i++)
            {
                // Each bar is 44 bytes: timestamp, then opening, high, low, last and
                // previous-close prices, then volume and turnover. The price order differs from
                // the live market records, so the two readers are not interchangeable.
                var kline = new KLineInfo
                {
                    Timestamp = du.PacketGetLong64(),
                    OpeningPrice = du.PacketGetFloat32(),
                    MaxPrice = du.PacketGetFloat32(),
                    MinPrice = du.PacketGetFloat32(),
                    LastPrice = du.PacketGetFloat32(),
                    LastClosedPrice = du.PacketGetFloat32(),
                    Volume = du.PacketGetLong64(),
                    Turnover = du.PacketGetLong64()
                };

                result.KLineData.Add(kline);
            }
            return result;
        }

        /// <summary>
        /// 转换获取成交明细的返回数据
        /// </summary>
        /// <param name="data">通讯格式的数据</param>
        /// <returns>成交明细的服务信息</returns>
        public ResponseDealStreams UnpackDealStream(byte[] data)
        {
            var du = new PacketDataUntil(data, 0);
            var result = new ResponseDealStreams
            {
                MarketType = du.PacketGetInt8(),
            };
            // The header is a 1-byte market, a 2-byte code length, the code and a 4-byte count, so
            // the compressed part starts at 7 + codeLength, e.g. offset 13 for a 6-byte code.
            int codeLength = CheckLength(du.PacketGetInt16(), data);
            result.Code = Encoding.UTF8.GetString(du.PacketGetBuf(codeLength));
            int count = du.PacketGetInt32();

            // Checked after the header reads; this guards only the size of the zipData array
            // below.
            if (data.Length < 7 + codeLength)
            {
                throw new ArgumentOutOfRangeException("data", "成交明细数据包长度不够。");
            }

            // Everything after the header is copied out and decompressed separately; the header
            // bytes the reader already passed over are not part of it.
            byte[] zipData = new byte[data.Length - 7 - codeLength];
            Array.Copy(data, 7 + codeLength, zipData, 0, zipData.Length);
            // zipData is passed by ref, and the count check and the new reader below use whatever
            // array it holds after the call.
            Zip.DecompressByte(ref zipData);
            // The return value is unused; the call is here for its exception when count is
            // negative or larger than the decompressed length.
            CheckLength(count, zipData);

            du = new PacketDataUntil(zipData, 0);
            var items = new List<DealStreamItem>();
            for (int i = 0; i < count; i++)
            {
                // Each item is 28 bytes: index, price, volume and turnover (4 bytes each), an
                // 8-byte timestamp and a 4-byte side.
                var item = new DealStreamItem
                {
                    Index = du.PacketGetInt32(),
                    Price = du.PacketGetFloat32(),
                    Volume = du.PacketGetInt32(),
                    Turnover = du.PacketGetInt32(),
                    TimeStamp = du.PacketGetLong64(),
                    SellOrBuy = du.PacketGetInt32(),
                };
                items.Add(item);
            }
            // Items is set even when count is 0, as an empty list.
            result.Items = items;

            return result;
        }

        /// <summary>
        /// 解析业务消息类型的数据包
        /// </summary>
        /// <param name="data">数据包</param>
        /// <returns>返回的业务消息类型</returns>
        public Models.Message.MessagePackInfo UnpackMessage(byte[] data)
        {
            var du = new PacketDataUntil(data, 0);

            // The from and to Ids have 2-byte prefixes and the text a 4-byte prefix, the layout
            // RequestMessage writes.
            var result = new Models.Message.MessagePackInfo
            {
                FromId = Encoding.UTF8.GetString(du.PacketGetBuf(CheckLength(du.PacketGetInt16(), data))),
                ToId = Encoding.UTF8.GetString(du.PacketGetBuf(CheckLength(du.PacketGetInt16(), data))),
                Message = Encoding.UTF8.GetString(du.PacketGetBuf(CheckLength(du.PacketGetInt32(), data))),
            };

            return result;
        }

        /// <summary>
        /// 转换通过服务器返回的群管理通知的根数据
        /// </summary>
        /// <param name="data">服务器返回的数据包</param>
        /// <returns>处理后的群组通知信息</returns>
        public ManageMessageGroup UnpackMessageGroupManagement(byte[] data)
        {
            // The whole body is UTF-8 JSON with no prefix, the form RequestMessageGroupManagement
            // sends.
            return HandleJson.DeserializeJson<ManageMessageGroup>(Encoding.UTF8.GetString(data));
        }

        /// <summary>
        /// 转换服务器返回的来自于群组的信息
        /// </summary>
        /// <param name="data">服务器返回的信息</param>
        /// <returns>群组信息结构</returns>
        /// <exception cref="Exception">数据转换错误或者异常</exception>
        public PacketMessageInfo UnpackGroupMessage(byte[] data)
        {
            var du = new PacketDataUntil(data, 0);

            // Same 2/2/4 prefix layout as UnpackMessage; the last field is kept as raw JSON text.
            var result = new PacketMessageInfo
            {
                FromId = Encoding.UTF8.GetString(du.PacketGetBuf(CheckLength(du.PacketGetInt16(), data))),
                ToId = Encoding.UTF8.GetString(du.PacketGetBuf(CheckLength(du.PacketGetInt16(), data))),
                Json = Encoding.UTF8.GetString(du.PacketGetBuf(CheckLength(du.PacketGetInt32(), data))),
            };

            return result;
        }

        /// <summary>
        /// 转换获取的截屏数据
        /// </summary>
        /// <param name="data">服务器返回的数据包</param>
        /// <returns>转换后的图片数据</returns>
        public CaptureScreenData UnpackCaptureScreenData(byte[] data)
        {
            var du = new PacketDataUntil(data, 0);

            // BufferSize is read before the image and then used as the image length, bounded only
            // by the whole array's size.
            var result = new CaptureScreenData
            {
                RoomId = du.PacketGetLong64(),
                UserId = Encoding.UTF8.GetString(du.PacketGetBuf(CheckLength(du.PacketGetInt32(), data))),
                BufferSize = du.PacketGetInt32()
            };

            result.ImageBytes = du.PacketGetBuf(CheckLength(result.BufferSize, data));

            return result;
        }

        /// <summary>
        /// 转换服务器返回的当前播报类型
        /// </summary>
        /// <param name="data">服务器返回的播报类型</param>
        /// <returns>转换后的播报类型</returns>
        public BroadcastTypeData UnpackBroadcastTypeData(byte[] data)
        {
            var du = new PacketDataUntil(data, 0);

            // Reads a fixed 12 bytes; any trailing bytes are ignored.
            var result = new BroadcastTypeData
            {
                RoomId = du.PacketGetLong64(),
                BroadcastType = du.PacketGetInt32(),
            };

            return result;
        }

        /// <summary>
        /// 转换当前权限发来的分析师消息数据
        /// </summary>
        /// <typeparam name="T">分析师数据类型</typeparam>
        /// <param name="data">服务器返回的数据包</param>
        /// <returns>指定类型的对象</returns>
        public T UnpackAnalystInRoom<T>(byte[] data)
        {
            var du = new PacketDataUntil(data, 0);
            // The whole array is the JSON text, with no length prefix; an empty array gives an
            // empty string.
            var json = Encoding.UTF8.GetString(du.PacketGetBuf(data.Length));
            var result = HandleJson.DeserializeJson<T>(json);

            return result;
        }

        /// <summary>
        /// 转换登录信息数据包。
        /// </summary>
        /// <param name="data">登录信息数据</param>
        /// <returns>登录状态数据</returns>
        public Models.User.ResetLogStatus UnpackResetLogStatusData(byte[] data)
        {
            var du = new PacketDataUntil(data, 0);

            // A 4-byte type followed by text with a 2-byte prefix.
            var result = new Models.User.ResetLogStatus
            {
                Type = du.PacketGetInt32(),
                Info = Encoding.UTF8.GetString(du.PacketGetBuf(CheckLength(du.PacketGetInt16(), data))),
            };

            return result;
        }

        /// <summary>
        /// 解包服务器返回来的详细分时数据
        /// </summary>
        /// <param name="data">包含分时数据的数据包</param>
        /// <returns>解包后的详细分时数据</returns>
        public TimeSharingDataResponse UnpackTimeSharingData(byte[] data)
        {
            var du = new PacketDataUntil(data, 0);

            // The layout is a 1-byte market, a 2-byte-prefixed code, a 1-byte K-line type, a
            // 4-byte day count, and 4-byte-prefixed JSON kept as text.
            var result = new TimeSharingDataResponse
            {
                MarketType = du.PacketGetInt8(),
                Code = Encoding.UTF8.GetString(du.PacketGetBuf(CheckLength(du.PacketGetInt16(), data))),
                KLineType = du.PacketGetInt8(),
                Days=du.PacketGetInt32(),
                Json = Encoding.UTF8.GetString(du.PacketGetBuf(CheckLength(du.PacketGetInt32(), data))),
            };

            return result;
        }

        /// <summary>
        /// 解包实时分时交易
        /// </summary>
        /// <param name="data">服务器返回的数据包</param>
        /// <returns>实时分时交易数据</returns>
        public RealtimeTimeSharingData UnpackRealtimeTimeSharingData(byte[] data)
        {
            var du = new PacketDataUntil(data, 0);

            // The code has a 2-byte prefix and the JSON a 4-byte prefix; both are returned as
            // strings.
            var result = new RealtimeTimeSharingData
            {
                Code = Encoding.UTF8.GetString(du.PacketGetBuf(CheckLength(du.PacketGetInt16(), data))),
                Json = Encoding.UTF8.GetString(du.PacketGetBuf(CheckLength(du.PacketGetInt32(), data))),
            };

            return result;
        }


        /// <summary>
        /// 装配分时请求的数据包
        /// </summary>
        /// <param name="data">请求分时的参数</param>
        /// <param name="sessionId">会话Id</param>
        /// <returns>完整的数据包</returns>
        public byte[] RequestTimeSharing(TimeSharingDataRequest data, out int sessionId)
        {
            byte[] businessData = System.Text.Encoding.UTF8.GetBytes(HandleJson.SerializeJson(data));
            // As in RequestKLine, the session Id comes from the shared counter and is returned
            // through out.
            sessionId = GetSessionId();

            return PackWholeRequestPacket(businessData, (short)GlobalDefines.Command.RequestTimeSharingData, sessionId, (byte)GlobalDefines.CommandType.Request);
        }

        /// <summary>
        /// 转换群管理为通讯数据包
        /// </summary>
        /// <param name="management">群管理通知</param>
        /// <returns>通讯格式的通知包</returns>
        public byte[] RequestMessageGroupManagement(ManageMessageGroup management)
        {
            // A JSON body with the default session Id 1, which UnpackMessageGroupManagement reads
            // back on the other side.
            byte[] businessData = System.Text.Encoding.UTF8.GetBytes(HandleJson.SerializeJson(management));

            return PackWholeRequestPacket(businessData, (short)GlobalDefines.Command.RequestMessageGroupManagement, 1, (byte)GlobalDefines.CommandType.Request);
        }

        /// <summary>
        /// 装配群聊的消息的协议
        /// </summary>
        /// <param name="fromId">客户端Id</param>
        /// <param name="toId">群接受者的Id</param>
        /// <param name="message">信息Json数据</param>
        /// <returns>通讯数据包</returns>
        public byte[] RequestGroupMessage(int fromId, int toId, Models.Message.MessageInfo message)
        {
            // Numeric Ids are sent as decimal text, each with a 2-byte prefix, followed by the
            // message as JSON with a 4-byte prefix; Ids 12 and 345 take 4 and 5 bytes.
            var idFromBytes = this.PackString(IntType.Two, fromId.ToString());
            var toIdToBytes = this.PackString(IntType.Two, toId.ToString());
            var mssageBytes = this.PackString(IntType.Four, HandleJson.SerializeJson(message));
            // The buffer is exactly the three encoded parts, written back to back.
            var businessData = new byte[idFromBytes.Length + toIdToBytes.Length + mssageBytes.Length];

            var du = new PacketDataUntil(businessData, 0);
            du.PacketSetBuf(idFromBytes);
            du.PacketSetBuf(toIdToBytes);
            du.PacketSetBuf(mssageBytes);

            return PackWholeRequestPacket(businessData, (short)GlobalDefines.Command.RequestGroupMessage);
        }

        /// <summary>
        /// 转化通过通讯协议发送来的群消息数据到可识别的数据包
        /// </summary>
        /// <param name="data">服务器返回的数据</param>
        /// <returns>解包之后的消息数据</returns>
        public LetterDownward UnpackLetter(byte[] data)
        {
            var du = new PacketDataUntil(data, 0);

            // The same 2/2/4 layout RequestLetter writes, but the last field is deserialized into
            // EntityMmsChatInfo rather than kept as text.
            var result = new LetterDownward
            {
                FromId = Encoding.UTF8.GetString(du.PacketGetBuf(CheckLength(du.PacketGetInt16(), data))),
                ToId = Encoding.UTF8.GetString(du.PacketGetBuf(CheckLength(du.PacketGetInt16(), data))),
                Messages = HandleJson.DeserializeJson<EntityMmsChatInfo>(Encoding.UTF8.GetString(du.PacketGetBuf(CheckLength(du.PacketGetInt32(), data)))),
            };

            return result;
        }

        /// <summary>
        /// 转化白板消息数据为通讯格式数据包
        /// </summary>
        /// <param name="message">白板消息</param>
        /// <returns>通讯格式的数据包</returns>
        public byte[] RequestMessage(Models.Message.MessagePackInfo message)
        {
            // The strings are taken as they are, in the layout UnpackMessage reads back.
            var idFromBytes = this.PackString(IntType.Two, message.FromId);
            var toIdToBytes = this.PackString(IntType.Two, message.ToId);
            var mssageBytes = this.PackString(IntType.Four, message.Message);
            var businessData = new byte[idFromBytes.Length + toIdToBytes.Length + mssageBytes.Length];

            var du = new PacketDataUntil(businessData, 0);
            du.PacketSetBuf(idFromBytes);
            du.PacketSetBuf(toIdToBytes);
            du.PacketSetBuf(mssageBytes);

            return PackWholeRequestPacket(businessData, (short)GlobalDefines.Command.SendMessageToWhiteBoard);
        }

        /// <summary>
        /// 装配私聊的消息的协议
        /// </summary>
        /// <param name="fromId">客户端Id</param>
        /// <param name="toId">群接受者的Id</param>
        /// <param name="message">信息Json数据</param>
        /// <returns>通讯数据包</returns>
        public byte[] RequestLetter(int fromId, int toId, EntityMmsChatInfo message)
        {
            // Same layout as RequestGroupMessage, sent under the letter command.
            var idFromBytes = this.PackString(IntType.Two, fromId.ToString());
            var toIdToBytes = this.PackString(IntType.Two, toId.ToString());
            var mssageBytes = this.PackString(IntType.Four, HandleJson.SerializeJson(message));
            var businessData = new byte[idFromBytes.Length + toIdToBytes.Length + mssageBytes.Length];

            var du = new PacketDataUntil(businessData, 0);
            du.PacketSetBuf(idFromBytes);
            du.PacketSetBuf(toIdToBytes);
            du.PacketSetBuf(mssageBytes);

            return PackWholeRequestPacket(businessData, (short)GlobalDefines.Command.RequestLetter);
        }

        /// <summary>
        /// 将文本编码为带长度前缀的通讯格式数据
        /// </summary>
        /// <param name="type">编码位数的类型</param>
        /// <param name="content">原始文本</param>
        /// <returns>包含编码信息的数据</returns>
        public byte[] PackString(IntType type, string content)
        {
            // A null content makes Encoding.UTF8.GetBytes throw ArgumentNullException; an empty
            // string yields only the prefix, 2 or 4 zero bytes.
            var data = Encoding.UTF8.GetBytes(content);
            // The enum value is the prefix width in bytes, so "abc" gives a 5-byte result with Two
            // and a 7-byte one with Four. The prefix counts UTF-8 bytes, not characters.
            var businessData = new byte[(int)type + data.Length];

            var du = new PacketDataUntil(businessData, 0);
            if (type == IntType.Two)
            {
                // Two writes the byte count as a 16-bit value, matching the PacketGetInt16 reads
                // in the unpack methods.
                du.PacketSetInt16((short)data.Length);
            }
            else
            {
                du.PacketSetInt32(data.Length);
            }

            du.PacketSetBuf(data);

            return businessData;
        }


        /// <summary>
        /// 将服务器返回的实时K线数据转换为可用分析的数据格式
        /// </summary>
        /// <param name="data">服务器返回的数据</param>
        /// <returns>实时K线实体</returns>
        public RealtimeKLineInfo UnpackRealtimeKLine(byte[] data)
        {
            var du = new PacketDataUntil(data, 0);

            // A type string with a 2-byte prefix, then K-line data as 4-byte-prefixed JSON
            // deserialized into RealtimeKLineData.
            var result = new RealtimeKLineInfo
            {
                Type = Encoding.UTF8.GetString(du.PacketGetBuf(CheckLength(du.PacketGetInt16(), data))),
                KLineData = HandleJson.DeserializeJson<RealtimeKLineData>(Encoding.UTF8.GetString(du.PacketGetBuf(CheckLength(du.PacketGetInt32(), data)))),

            };

            return result;
        }

        /// <summary>
        /// 将服务器返回的广播时间，解析成可用的数据 
        /// </summary>
        /// <param name="data">二进制数据</param>
        /// <returns>广播时间和房间Id</returns>
        public BroadcastRoomTimeInfo UnpackBroadcastTime(byte[] data)
        {
            var du = new PacketDataUntil(data, 0);

            // Here the text comes first and the 8-byte room Id after it, unlike the other room
            // messages, which start with the room Id.
            var result = new BroadcastRoomTimeInfo
            {
                Time = Encoding.UTF8.GetString(du.PacketGetBuf(CheckLength(du.PacketGetInt16(), data))),
                RoomId = du.PacketGetLong64(),
            };

            return result;
        }

        /// <summary>
        /// 转换服务器返回的私聊数据
        /// </summary>
        /// <param name="data">服务器返回的私聊数据</param>
        /// <returns>返回私密信息的确认状态码</returns>
        public LetterDownwardChat UnpackLetterChat(byte[] data)
        {
            var du = new PacketDataUntil(data, 0);

            // Only the first byte is read, as the status; anything after it is ignored.
            var result = new LetterDownwardChat
            {
                Status = du.PacketGetInt8(),
            };

            return result;
        }
        #endregion
        #endregion
    }
}
