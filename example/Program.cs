// 示例宿主：只做宿主程序的那部分。把模块当作 Class_CameraBasic 创建并打开相机，设置外触发委托，
// 按命令行逐条调用模块（grab/exposure/gain/trigger/mirror/para），最后关闭相机。
using System;
using CL_CCDBasicDataType;
using CM_MindVision;
using Emgu.CV;

namespace example
{
	static class Program
	{
		[STAThread]
		static int Main(string[] args)
		{
			Class_CameraBasic camera = new Class_Camera_MindVision();
			CameraInfoEx info = camera.GetCameraName();
			Console.WriteLine("驱动：" + info.CameraName + " " + info.m_SoftVER + " " + info.m_WriteName + " " + info.m_ChangeTime);
			Console.WriteLine("相机数量：" + camera.InitCameraDevice());
			//外触发的CCD：最近一次 trigger 命令的相机
			int triggerIndex = 0;
			Class_CameraBasic.externTrigerStartDelegate = () =>
			{
				Console.WriteLine("externTrigerStartDelegate() -> " + Class_Par.m_ListPar[triggerIndex].m_CCDMode);
				return Class_Par.m_ListPar[triggerIndex].m_CCDMode;
			};
			Class_CameraBasic.externTrigerFinishDelegate = mode => Console.WriteLine("externTrigerFinishDelegate(" + mode + ")");

			int i = 0;
			Func<int, int> Arg = k => int.Parse(args[i + k]);
			while (i < args.Length)
			{
				switch (args[i])
				{
					case "grab":
						Mat mat = camera.GetCameraIntptr(Arg(1));
						if (mat == null)
						{
							Console.WriteLine("grab " + Arg(1) + "：null");
						}
						else
						{
							mat.Save(args[i + 2]);
							Console.WriteLine("grab " + Arg(1) + "：" + mat.Width + "x" + mat.Height + "，" + mat.NumberOfChannels + " 通道，已保存 " + args[i + 2]);
						}
						i += 3;
						break;
					case "exposure":
						camera.SetCameraExposure(Arg(1), Arg(2));
						i += 3;
						break;
					case "gain":
						Console.WriteLine("SetRGBGain：" + camera.SetRGBGain(Arg(1), Arg(2), Arg(3), Arg(4)));
						i += 5;
						break;
					case "trigger":
						triggerIndex = Arg(1);
						bool ok = Class_ToolMindVision.Instance.SetTiggerMode(Arg(1), (TiggerModeEnum)Arg(2), Arg(3));
						Console.WriteLine("SetTiggerMode：" + (ok ? "True" : Class_ToolMindVision.Instance.m_ErrMessage));
						i += 4;
						break;
					case "mirror":
						Class_ToolMindVision.Instance.SetMirror(Arg(1), Arg(2) != 0, Arg(3) != 0);
						bool XReverse = false, YReverse = false;
						Class_ToolMindVision.Instance.GetMirror(Arg(1), ref XReverse, ref YReverse);
						Console.WriteLine("GetMirror：X=" + XReverse + " Y=" + YReverse);
						i += 4;
						break;
					case "para":
						camera.OpenCameraPara(Arg(1));
						i += 2;
						break;
					default:
						Console.WriteLine("未知命令：" + args[i]);
						return 1;
				}
			}
			camera.CloseCameraDevice();
			return 0;
		}
	}
}
