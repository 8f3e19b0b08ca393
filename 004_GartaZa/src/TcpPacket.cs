using Nice.Com;
using Nice.Com.Net;
using System;
using System.Text;

namespace GartaZa
{
    /// <summary>
    /// 태블릿 통신 패킷 (데이터/제어 포트 공용).
    /// STX(1) + 데이터구분(1, 'J') + 옵션(1, '0' 일반 / '1' GZip 압축) + 본문길이(8, ASCII 숫자, 0 채움) + 본문 + ETX(1).
    /// 한 인스턴스를 모든 클라이언트가 함께 쓰므로 상태를 갖지 않는다.
    /// </summary>
    public class TcpPacket : INcSockPacket
    {
        #region 상수

        /// <summary>
        /// 본문길이 자리수.
        /// </summary>
        private const int LEN_SIZE = 8;

        /// <summary>
        /// STX + 데이터구분 + 옵션 + 본문길이.
        /// </summary>
        private const int HEAD_SIZE = 3 + LEN_SIZE;

        #endregion 상수

        #region 메서드

        /// <summary>
        /// 본문을 패킷으로 만든다 (압축하지 않음).
        /// </summary>
        public byte[] Create(byte[] data)
        {
            byte[] pdata = new byte[HEAD_SIZE + data.Length + 1];
            pdata[0] = (byte)HexCode.STX;
            pdata[1] = (byte)TcpPacketDataType.Json;
            pdata[2] = (byte)TcpPacketDataOption.None;
            Encoding.ASCII.GetBytes(data.Length.ToString().PadLeft(LEN_SIZE, '0'), 0, LEN_SIZE, pdata, 3);
            Buffer.BlockCopy(data, 0, pdata, HEAD_SIZE, data.Length);
            pdata[pdata.Length - 1] = (byte)HexCode.ETX;
            return pdata;
        }

        /// <summary>
        /// 수신된 바이트(패킷 시작부터 누적)가 패킷 하나를 이루는지 검사.
        /// </summary>
        public NcSockPacketCheckResult Check(byte[] pdata)
        {
            if (pdata.Length < 1)
            {
                return NcSockPacketCheckResult.Continue;
            }

            if (pdata[0] != (byte)HexCode.STX)
            {
                return NcSockPacketCheckResult.Error;
            }

            if (pdata.Length > 1 && pdata[1] != (byte)TcpPacketDataType.Json)
            {
                return NcSockPacketCheckResult.Error;
            }

            if (pdata.Length > 2 && pdata[2] != (byte)TcpPacketDataOption.None && pdata[2] != (byte)TcpPacketDataOption.Compression)
            {
                return NcSockPacketCheckResult.Error;
            }

            for (int i = 3; i < HEAD_SIZE && i < pdata.Length; i++)
            {
                if (pdata[i] < (byte)'0' || pdata[i] > (byte)'9')
                {
                    return NcSockPacketCheckResult.Error;
                }
            }

            int len = GetLength(pdata);
            if (len < 0 || pdata.Length < HEAD_SIZE + len + 1)
            {
                return NcSockPacketCheckResult.Continue;
            }

            if (pdata[HEAD_SIZE + len] != (byte)HexCode.ETX)
            {
                return NcSockPacketCheckResult.Error;
            }

            return NcSockPacketCheckResult.Complete;
        }

        /// <summary>
        /// 첫 패킷의 본문을 돌려준다. 압축 옵션이면 GZip 해제.
        /// </summary>
        public byte[] Parse(byte[] pdata)
        {
            if (Check(pdata) != NcSockPacketCheckResult.Complete)
            {
                return Array.Empty<byte>();
            }

            int len = GetLength(pdata);
            byte[] data = new byte[len];
            Buffer.BlockCopy(pdata, HEAD_SIZE, data, 0, len);

            if (pdata[2] == (byte)TcpPacketDataOption.Compression)
            {
                data = Util.GZipDecompress(data);
            }

            return data;
        }

        /// <summary>
        /// 헤더의 본문길이. 헤더가 덜 왔으면 -1.
        /// </summary>
        private static int GetLength(byte[] pdata)
        {
            if (pdata.Length < HEAD_SIZE)
            {
                return -1;
            }

            return int.Parse(Encoding.ASCII.GetString(pdata, 3, LEN_SIZE));
        }

        #endregion 메서드
    }
}
