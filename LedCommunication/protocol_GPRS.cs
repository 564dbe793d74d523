// LedCommunication.protocol_GPRS
using System;
using System.Collections.Generic;

namespace LedCommunication
{
	public class protocol_GPRS
	{
		public static byte[] GPRS_Panel_Data(byte[] pData, byte pCMD, int lenth, int FramCount)
		{
			IList<byte> list = new List<byte>();
			list.Add(126);
			list.Add((byte)(pCMD & 0xFF));
			list.Add((byte)((lenth + 4) & 0xFF));
			list.Add((byte)(((lenth + 4) >> 8) & 0xFF));
			list.Add((byte)(FramCount & 0xFF));
			list.Add((byte)((FramCount >> 8) & 0xFF));
			list.Add((byte)((FramCount >> 16) & 0xFF));
			list.Add((byte)((FramCount >> 24) & 0xFF));
			for (int i = 0; i < pData.Length; i++)
			{
				list.Add(pData[i]);
			}
			if (pData.Length < lenth)
			{
				for (int j = 0; j < lenth - pData.Length; j++)
				{
					list.Add(0);
				}
			}
			list.Add(0);
			list.Add(0);
			list.Add(0);
			list.Add(0);
			list.Add(0x5B);
			byte[] array = new byte[list.Count];
			list.CopyTo(array, 0);
			return protocol_verification.CRC(array);
		}

		public static IList<byte[]> Send_Pack_GPRS(int Address, int pFrame, LedModel.Enum.LedCmdType Cmd_Type, object sendData, byte send_version)
		{
			IList<byte[]> list = new List<byte[]>();
			IList<byte[]> list2 = new List<byte[]>();
			try
			{
				switch (Cmd_Type)
				{
				case LedModel.Enum.LedCmdType.银屏系统工作模式设置:
					list = protocol_single_cmd.Send_Pack(Address, pFrame, LedModel.Enum.LedCmdType.银屏系统工作模式设置, sendData, false, null, null, send_version);
					break;
				case LedModel.Enum.LedCmdType.银屏校正系数设置:
					list = protocol_single_cmd.Send_Pack(Address, pFrame, LedModel.Enum.LedCmdType.银屏校正系数设置, sendData, false, null, null, send_version);
					break;
				case LedModel.Enum.LedCmdType.银屏显示数据包:
					list = protocol_single_cmd.Send_Pack(Address, pFrame, LedModel.Enum.LedCmdType.银屏显示数据包, sendData, false, null, null, send_version);
					break;
				case LedModel.Enum.LedCmdType.银屏屏规设置:
					list = protocol_single_cmd.Send_Pack(Address, pFrame, LedModel.Enum.LedCmdType.银屏屏规设置, sendData, false, null, null, send_version);
					break;
				case LedModel.Enum.LedCmdType.银屏工作指令设置:
					list = protocol_single_cmd.Send_Pack(Address, pFrame, LedModel.Enum.LedCmdType.银屏工作指令设置, sendData, false, null, null, send_version);
					break;
				case LedModel.Enum.LedCmdType.银屏动态校准控制帧:
					list = protocol_single_cmd.Send_Pack(Address, pFrame, LedModel.Enum.LedCmdType.银屏动态校准控制帧, sendData, false, null, null, send_version);
					break;
				case LedModel.Enum.LedCmdType.银屏退出启动设置:
					list = protocol_single_cmd.Send_Pack(Address, pFrame, LedModel.Enum.LedCmdType.银屏退出启动设置, sendData, false, null, null, send_version);
					break;
				case LedModel.Enum.LedCmdType.实时数据请求:
					list = protocol_single_cmd.Send_Pack(Address, pFrame, LedModel.Enum.LedCmdType.实时数据请求, sendData, false, null, null, send_version);
					break;
				case LedModel.Enum.LedCmdType.当前版本号请求:
					list = protocol_single_cmd.Send_Pack(Address, pFrame, LedModel.Enum.LedCmdType.当前版本号请求, sendData, false, null, null, send_version);
					break;
				}
				if (list.Count != 0)
				{
					if (list.Count == 1)
					{
						byte[] data = GPRS_Panel_Data(list[0], 7, 1039, 1);
						list2.Add(data);
					}
					else
					{
						int num = 0;
						foreach (byte[] item in list)
						{
							byte[] data2 = GPRS_Panel_Data(item, 6, 1039, num + 1);
							list2.Add(data2);
							num++;
						}
					}
					return list2;
				}
				return list2;
			}
			catch (Exception)
			{
				return list2;
			}
		}
	}
}
