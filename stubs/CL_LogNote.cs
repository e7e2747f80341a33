// 替身：宿主程序的日志库 CL_LogNote，把记录写成一行。
using System;

namespace CL_LogNote
{
	public class Class_Note
	{
		public static readonly Class_Note Instance = new Class_Note();

		///<summary> 
		///记录一条日志
		///</summary> 
		public void ShowNote(string Note)
		{
			Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " [Note] " + Note);
		}
	}
}
