/*
 * Holds LED timing settings and converts them to and from a byte record and an XML fragment.
 * ToBytes writes a 0x05 lead byte and then the fields. Parse reads from offset 0 with no lead
 * byte, so it expects the bytes that follow it. Parse and ParseXml both start from constructor
 * defaults, so any field they do not read keeps its default.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Xml;

namespace LedModel.Foundation
{
	[Serializable]
	public class LedTimeSequence
	{
		#region 属性信息（Properties）

		/// <summary>
		/// LED时序索引。
		/// </summary>
		public string ID { get; set; }

		/// <summary>
		/// 输出数据相位选择。可选值：0 或 1。
		/// </summary>
		public byte CKCPHA { get; set; }

		/// <summary>
		/// 消隐控制占空比 DC=CKCDC*0.02。
		/// </summary>
		public byte CKCDC { get; set; }

		/// <summary>
		/// 定义显示方式发生变化时显示延时：Display_LTDELAY = LTDelay*0.1 uS。
		/// </summary>
		public int LTDelay { get; set; }

		/// <summary>
		/// 是否发生更改。
		/// </summary>
		public bool Changed { get; set; }

		#endregion

		public LedTimeSequence()
		{
			// The ID comes from the current date and time, so each new instance, including those
			// built by Parse and ParseXml, starts with a time-based ID.
			ID = LedCommon.GetDateTimeNow();
			CKCPHA = (byte)1;
			CKCDC = (byte)50;
			LTDelay = 100;
			Changed = false;
		}

		public byte[] ToBytes()
		{
			IList<byte> byteList = new List<byte>();
			byte[] bytes = null;

			byteList.Add((byte)0x05);
			byteList.Add(CKCPHA);
			byteList.Add(CKCDC);
			// LTDelay goes out low byte first and only its low 16 bits are kept, so 300 is written
			// as 0x2C then 0x01.
			byteList.Add((byte)(LTDelay & 0xFF));
			byteList.Add((byte)((LTDelay >> 8) & 0xFF));

			bytes = new byte[byteList.Count];
			byteList.CopyTo(bytes, 0);

			byteList.Clear();
			byteList = null;

			return bytes;
		}

		/// <summary>
		/// ID is not copied, so the target keeps its own ID.
		/// </summary>
		public void Copy(LedTimeSequence timeSequence)
		{
			this.CKCPHA = timeSequence.CKCPHA;
			this.CKCDC = timeSequence.CKCDC;
			this.LTDelay = timeSequence.LTDelay;
			this.Changed = timeSequence.Changed;
		}

		/// <summary>
		/// 获取指定模块属性表的XML表达式。
		/// </summary>
		public string ToXml()
		{
			StringBuilder sb = new StringBuilder();

			sb.AppendLine("<TimeSequence>");
			// Values are concatenated without XML escaping.
			sb.AppendLine("<ID>" + ID + "</ID>");
			sb.AppendLine("<CKCPHA>" + CKCPHA + "</CKCPHA>");
			sb.AppendLine("<CKCDC>" + CKCDC + "</CKCDC>");
			sb.AppendLine("<LTDelay>" + LTDelay + "</LTDelay>");
			sb.AppendLine("</TimeSequence>");

			return sb.ToString();
		}

		#region 静态方法

		public static LedTimeSequence Parse(byte[] bytes)
		{
			LedTimeSequence timeSequence = new LedTimeSequence();
			int index = 0;

			// The buffer needs at least four bytes: CKCPHA, CKCDC, then the two LTDelay bytes.
			timeSequence.CKCPHA = bytes[index]; index++;
			timeSequence.CKCDC = bytes[index]; index++;
			timeSequence.LTDelay = bytes[index];
			// Rebuilds the little-endian value: 0x2C + (0x01 << 8) = 300.
			timeSequence.LTDelay += (bytes[index + 1] << 8);

			return timeSequence;
		}

		public static LedTimeSequence ParseXml(XmlNode node)
		{
			LedTimeSequence timeSequence = new LedTimeSequence();

			XmlNode childNode = node.FirstChild;
			while (childNode != null)
			{
				string nodeName = childNode.Name;
				string nodeText = childNode.InnerText;

				// Elements with other names are skipped, and text that does not parse as a number
				// throws.
				switch (nodeName)
				{
					case "ID":
						timeSequence.ID = nodeText;
						break;

					case "CKCPHA":
						timeSequence.CKCPHA = byte.Parse(nodeText);
						break;

					case "CKCDC":
						timeSequence.CKCDC = byte.Parse(nodeText);
						break;

					case "LTDelay":
						timeSequence.LTDelay = int.Parse(nodeText);
						break;
				}

				childNode = childNode.NextSibling;
			}

			return timeSequence;
		}

		#endregion
	}
}
