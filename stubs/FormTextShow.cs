// 替身：宿主程序的输出窗口 FormTextShow，这里输出到标准输出的一行。
using System;

namespace FormTextShow
{
	public class Form_Output
	{
		public static readonly Form_Output Instance = new Form_Output();

		///<summary> 
		///在输出窗口显示文字
		///</summary> 
		public void ShowTexts(string Text)
		{
			Console.WriteLine("[Output] " + Text);
		}
	}
}
