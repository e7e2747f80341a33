// 替身：宿主程序的运动与流程库 WCLCCDMotion；宿主的触发流程不在此处，只打印这次调用。
using System;

namespace WCLCCDMotion
{
	public class UC_Main
	{
		public static readonly UC_Main Instance = new UC_Main();

		///<summary> 
		///执行CCD模式的T1流程
		///</summary> 
		public void DealT1Ordor(int CCDMode, bool b1, bool b2)
		{
			Console.WriteLine(string.Format("[UC_Main] DealT1Ordor({0}, {1}, {2})", CCDMode, b1, b2));
		}
	}
}
