/*
 * Wraps LED command frames in an outer frame for sending over GPRS. Send_Pack_GPRS builds the
 * inner frames with protocol_single_cmd.Send_Pack for a fixed set of command types. It then passes
 * each inner frame to GPRS_Panel_Data, which adds a header, pads the payload to a fixed length,
 * appends a trailer and returns the result of protocol_verification.CRC. One inner frame goes out
 * with command byte 7 and frame number 1, while several go out with command byte 6 and frame
 * numbers counting up from 1.
 */
using System;
using System.Collections.Generic;
using LedModel.Const;

namespace LedCommunication
{
	public class protocol_GPRS
	{
		public static byte[] GPRS_Panel_Data(byte[] pData, byte pCMD, int length, int frameNumber)
		{
			IList<byte> package = new List<byte>();
			package.Add(0x7E);
			package.Add((byte)(pCMD & 0xFF));
			package.Add((byte)((length + 4) & 0xFF));
			package.Add((byte)(((length + 4) >> 8) & 0xFF));
			package.Add((byte)(frameNumber & 0xFF));
			package.Add((byte)((frameNumber >> 8) & 0xFF));
			package.Add((byte)((frameNumber >> 16) & 0xFF));
			package.Add((byte)((frameNumber >> 24) & 0xFF));
			for (int i = 0; i < pData.Length; i++)
			{
				package.Add(pData[i]);
			}
			// A shorter payload is zero-padded up to length, but a longer one is copied whole, so
			// the frame grows while the length field still says length + 4.
			if (pData.Length < length)
			{
				for (int j = 0; j < length - pData.Length; j++)
				{
					package.Add(0);
				}
			}
			package.Add(0);
			package.Add(0);
			package.Add(0);
			package.Add(0);
			package.Add(0x5B);
			byte[] packageBytes = new byte[package.Count];
			package.CopyTo(packageBytes, 0);
			return protocol_verification.CRC(packageBytes);
		}

		public static IList<byte[]> Send_Pack_GPRS(int Address, int pFrame, LedModel.Enum.LedCmdType Cmd_Type, object sendData, byte send_version)
		{
			IList<byte[]> frames = new List<byte[]>();
			IList<byte[]> gprsFrames = new List<byte[]>();
			try
			{
				switch (Cmd_Type)
				{
				case LedModel.Enum.LedCmdType.银屏系统工作模式设置:
					frames = protocol_single_cmd.Send_Pack(Address, pFrame, LedModel.Enum.LedCmdType.银屏系统工作模式设置, sendData, false, null, null, send_version);
					break;
				case LedModel.Enum.LedCmdType.银屏校正系数设置:
					frames = protocol_single_cmd.Send_Pack(Address, pFrame, LedModel.Enum.LedCmdType.银屏校正系数设置, sendData, false, null, null, send_version);
					break;
				case LedModel.Enum.LedCmdType.银屏显示数据包:
					frames = protocol_single_cmd.Send_Pack(Address, pFrame, LedModel.Enum.LedCmdType.银屏显示数据包, sendData, false, null, null, send_version);
					break;
				case LedModel.Enum.LedCmdType.银屏屏规设置:
					frames = protocol_single_cmd.Send_Pack(Address, pFrame, LedModel.Enum.LedCmdType.银屏屏规设置, sendData, false, null, null, send_version);
					break;
				case LedModel.Enum.LedCmdType.银屏工作指令设置:
					frames = protocol_single_cmd.Send_Pack(Address, pFrame, LedModel.Enum.LedCmdType.银屏工作指令设置, sendData, false, null, null, send_version);
					break;
				case LedModel.Enum.LedCmdType.银屏动态校准控制帧:
					frames = protocol_single_cmd.Send_Pack(Address, pFrame, LedModel.Enum.LedCmdType.银屏动态校准控制帧, sendData, false, null, null, send_version);
					break;
				case LedModel.Enum.LedCmdType.银屏退出启动设置:
					frames = protocol_single_cmd.Send_Pack(Address, pFrame, LedModel.Enum.LedCmdType.银屏退出启动设置, sendData, false, null, null, send_version);
					break;
				case LedModel.Enum.LedCmdType.实时数据请求:
					frames = protocol_single_cmd.Send_Pack(Address, pFrame, LedModel.Enum.LedCmdType.实时数据请求, sendData, false, null, null, send_version);
					break;
				case LedModel.Enum.LedCmdType.当前版本号请求:
					frames = protocol_single_cmd.Send_Pack(Address, pFrame, LedModel.Enum.LedCmdType.当前版本号请求, sendData, false, null, null, send_version);
					break;
				}
				// A command type not listed above leaves frames empty, so an empty list is
				// returned; an exception also returns whatever gprsFrames holds at that point.
				if (frames.Count != 0)
				{
					if (frames.Count == 1)
					{
						gprsFrames.Add(GPRS_Panel_Data(frames[0], 7, LedCommunicationConst.PackgeLength, 1));
					}
					else
					{
						int frameIndex = 0;
						foreach (byte[] frame in frames)
						{
							gprsFrames.Add(GPRS_Panel_Data(frame, 6, LedCommunicationConst.PackgeLength, frameIndex + 1));
							frameIndex++;
						}
					}
					return gprsFrames;
				}
				return gprsFrames;
			}
			catch (Exception)
			{
				return gprsFrames;
			}
		}
	}
}
