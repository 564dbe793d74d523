/*
 * Holds one serializable LED effect configuration: entry and exit type and speed bytes, a stay
 * time with its index, a loop count and an ID.
 */
using System;
namespace LedControl
{
	[Serializable]
	public class LedEffectSetting
	{
		/// <summary>
		/// Field initializers run before this body, so a new instance has loopTimes 1 and an id
		/// from the initializer, then speeds 5, types 1, stay time 1000 and stay index 1.
		/// </summary>
		public LedEffectSetting()
		{
			this.entrySpeed = 5;
			this.EntryType = 1;
			this.exitSpeed = 5;
			this.exitTyep = 1;
			this.stayTime = 1000;
			this.stayTimeIndex = 1;
		}
		public string ID
		{
			get
			{
				// Because id is a public field that can be set to null directly, this getter
				// returns an empty string rather than null.
				if (this.id == null)
				{
					return "";
				}
				return this.id;
			}
			set
			{
				this.id = value;
			}
		}
		public int LoopTimes
		{
			get
			{
				return this.loopTimes;
			}
			set
			{
				this.loopTimes = value;
			}
		}
		public byte EntryType
		{
			get
			{
				return this.entryType;
			}
			set
			{
				this.entryType = value;
			}
		}
		public byte EntrySpeed
		{
			get
			{
				return this.entrySpeed;
			}
			set
			{
				this.entrySpeed = value;
			}
		}
		public byte ExitTyep
		{
			get
			{
				return this.exitTyep;
			}
			set
			{
				this.exitTyep = value;
			}
		}
		public byte ExitSpeed
		{
			get
			{
				return this.exitSpeed;
			}
			set
			{
				this.exitSpeed = value;
			}
		}
		public int StayTime
		{
			get
			{
				return this.stayTime;
			}
			set
			{
				this.stayTime = value;
			}
		}
		public int StayTimeIndex
		{
			get
			{
				return this.stayTimeIndex;
			}
			set
			{
				this.stayTimeIndex = value;
			}
		}
		/// <summary>
		/// Evaluated once per instance at construction.
		/// </summary>
		public string id = LedSystemConst.GetDatetimNow();
		private byte entryType;
		private byte entrySpeed;
		private byte exitTyep;
		private byte exitSpeed;
		private int stayTime;
		private int loopTimes = 1;
		private int stayTimeIndex;
	}
}
