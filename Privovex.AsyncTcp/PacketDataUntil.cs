/*
 * Reads and writes fixed-size values at a moving cursor in a caller-supplied byte array, for
 * building and parsing packets. The array and the cursor are the only state, and reads and writes
 * share that one cursor. Each getter or setter works at the current index and then moves it
 * forward by the value's size, so values must be read back in the order they were written.
 * Multi-byte numbers are laid out big-endian (network order); single bytes are copied as they are.
 * A call that runs past the end of the array throws from the library call and leaves the index
 * where it was.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;

namespace Privovex.AsyncTcp
{
    /// <summary>
    /// 数据包辅助工具类
    /// </summary>
    class PacketDataUntil
    {
        /// <summary>
        /// Kept by reference, so every setter writes straight into the caller's array.
        /// </summary>
        private readonly byte[] buffer;
        /// <summary>
        /// Position of the next byte to read or write.
        /// </summary>
        private int index;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="buf"></param>
        /// <param name="index"></param>
        public PacketDataUntil(byte[] buf, int index = 0)
        {
            // An index equal to the length is accepted, which puts the cursor at the end so the
            // next read or write throws.
            if (index > buf.Length) throw new ArgumentOutOfRangeException("索引超出了数组的范围。");

            this.index = index;
            this.buffer = buf;
        }
        /// <summary>
        /// 对指定的数据包指针重新定位索引位置
        /// </summary>
        /// <param name="index"></param>
        public void PacketSetIndex(int index)
        {
            // No range check is made here; a bad index only shows up at the next read or write.
            this.index = index;
        }
        public int PacketGetIndex()
        {
            return this.index;
        }

        /// <summary>
        /// 从指定数据包中获取INT8
        /// </summary>
        /// <returns></returns>
        public byte PacketGetInt8()
        {
            byte ret = buffer[index];
            index += 1;

            return ret;
        }
        /// <summary>
        /// 将INT8写入指定的数据包
        /// </summary>
        /// <param name="value"></param>
        public void PacketSetInt8(byte value)
        {
            buffer[index] = value;
            index += 1;
        }
        /// <summary>
        /// 从指定数据包中获取INT16
        /// </summary>
        /// <returns></returns>
        public Int16 PacketGetInt16()
        {
            // BitConverter reads in host order, and NetworkToHostOrder swaps the bytes on
            // little-endian hosts; for example, bytes 0x01, 0x02 give 258.
            Int16 ret = BitConverter.ToInt16(buffer, index);

            // The index moves only after a successful read, so an out-of-range read leaves the
            // cursor unchanged.
            index += 2;
            return IPAddress.NetworkToHostOrder(ret);
        }
        /// <summary>
        /// 将INT16写入指定的数据包
        /// </summary>
        /// <param name="value"></param>
        public void PacketSetInt16(Int16 value)
        {
            // For example, 258 is written as bytes 0x01, 0x02.
            byte[] temp = BitConverter.GetBytes(IPAddress.HostToNetworkOrder(value));
            temp.CopyTo(buffer, index);
            index += 2;
        }
        /// <summary>
        /// 从指定数据包中获取INT32
        /// </summary>
        /// <returns></returns>
        public Int32 PacketGetInt32()
        {
            Int32 ret = BitConverter.ToInt32(buffer, index);

            index += 4;
            return IPAddress.NetworkToHostOrder(ret);
        }
        /// <summary>
        /// 将INT32写入指定的数据包
        /// </summary>
        /// <param name="value"></param>
        public void PacketSetInt32(Int32 value)
        {
            byte[] temp = BitConverter.GetBytes(IPAddress.HostToNetworkOrder(value));
            temp.CopyTo(buffer, index);
            index += 4;
        }
        /// <summary>
        /// 从指定数据包中获取INT64
        /// </summary>
        /// <returns></returns>
        public Int64 PacketGetLong64()
        {
            Int64 ret = BitConverter.ToInt64(buffer, index);

            index += 8;
            return IPAddress.NetworkToHostOrder(ret);
        }
        /// <summary>
        /// 将INT64写入指定的数据包
        /// </summary>
        /// <param name="value"></param>
        public void PacketSetLong64(Int64 value)
        {
            byte[] temp = BitConverter.GetBytes(IPAddress.HostToNetworkOrder(value));
            temp.CopyTo(buffer, index);
            index += 8;
        }
        /// <summary>
        /// 从指定数据包中获取Float32
        /// </summary>
        /// <returns></returns>
        public float PacketGetFloat32()
        {
            // PacketGetBuf has already moved the index by 4, so no separate step is needed here.
            byte[] data = PacketGetBuf(4);
            // Reversing turns the big-endian bytes into the little-endian layout BitConverter
            // expects on little-endian hosts.
            Array.Reverse(data);

            float ret = BitConverter.ToSingle(data, 0);
            return ret;
        }
        /// <summary>
        /// 将Float32写入指定的数据包
        /// </summary>
        /// <param name="value"></param>
        public void PacketSetFloat32(float value)
        {
            byte[] temp = BitConverter.GetBytes(value);
            // Reversed so the packet holds big-endian bytes when the host is little-endian.
            Array.Reverse(temp);
            temp.CopyTo(buffer, index);
            index += 4;
        }

        /// <summary>
        /// 从指定数据包中获取unicode 16字符
        /// </summary>
        /// <returns></returns>
        public char PacketGetChar16()
        {

            // Unlike the integer getters, no network-order swap is applied to the two bytes.
            char ret = BitConverter.ToChar(buffer, index);

            index += 2;
            return ret;
        }

        /// <summary>
        /// 从指定数据包中获取缓冲区
        /// </summary>
        /// <param name="len"></param>
        /// <returns></returns>
        public byte[] PacketGetBuf(int len)
        {
            byte[] buf = new byte[len];

            // Throws if fewer than len bytes remain after index. A len of 0 returns an empty array
            // without moving the cursor.
            Array.Copy(buffer, index, buf, 0, len);

            index += len;
            return buf;
        }
        /// <summary>
        /// 将指定的字节数组写入指定的数据包
        /// </summary>
        /// <param name="value"></param>
        public void PacketSetBuf(byte[] value)
        {
            int len = value.Length;
            Array.Copy(value, 0, buffer, index, len);

            index += len;
        }
        /// <summary>
        /// 将指定的字节数组写入指定的数据包
        /// </summary>
        /// <param name="value"></param>
        /// <param name="size"></param>
        public void PacketSetBuf(byte[] value, int size)
        {

            // Writes only the first size bytes of value. It throws if size is larger than value or
            // than the space left in the packet.
            Array.Copy(value, 0, buffer, index, size);

            index += size;
        }
        /// <summary>
        /// 从指定数据包中获取UINT16
        /// </summary>
        /// <returns></returns>
        public UInt16 PacketGetUInt16()
        {
            UInt16 ret = BitConverter.ToUInt16(buffer, index);

            index += 2;
            // The casts through short keep the bits unchanged, so 0xFFFF becomes -1, is swapped,
            // and comes back as 0xFFFF.
            return (UInt16)IPAddress.NetworkToHostOrder((short)ret);
        }
        /// <summary>
        /// 将UINT16写入指定的数据包
        /// </summary>
        /// <param name="value"></param>
        public void PacketSetUInt16(UInt16 value)
        {
            // For example, 0x1234 is written as bytes 0x12, 0x34.
            byte[] temp = BitConverter.GetBytes(IPAddress.HostToNetworkOrder((short)value));
            temp.CopyTo(buffer, index);
            index += 2;
        }
        /// <summary>
        /// 从指定数据包中获取UINT32
        /// </summary>
        /// <returns></returns>
        public UInt32 PacketGetUInt32()
        {
            byte[] data = PacketGetBuf(4);
            Array.Reverse(data);

            UInt32 ret = BitConverter.ToUInt32(data, 0);
            return ret;
        }
        /// <summary>
        /// 将UINT32写入指定的数据包
        /// </summary>
        /// <param name="value"></param>
        public void PacketSetUInt32(UInt32 value)
        {

            // Casting to Int32 keeps all 32 bits, so 0xFFFFFFFF is written as FF FF FF FF. This
            // matches the byte reversal in PacketGetUInt32 on little-endian hosts.
            byte[] temp = BitConverter.GetBytes(IPAddress.HostToNetworkOrder((Int32)value));
            temp.CopyTo(buffer, index);
            index += 4;
        }

    }
}
