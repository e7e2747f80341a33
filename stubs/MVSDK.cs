// 替身：迈德威视相机SDK（MVSDK）与相机本身。相机是设备，此处按设置模拟：
// 环境变量 MVSDK_CAMERAS = "序列号,型号,color|mono;..."，未设置时为一台彩色、一台黑白相机。
// 每次 CameraPlay 在后台线程送出一帧：由曝光（彩色相机还有RGB增益）算出的渐变图，按硬件镜像翻转。
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace MVSDK
{
	public enum CameraSdkStatus
	{
		CAMERA_STATUS_SUCCESS = 0,
		CAMERA_STATUS_FAILED = -1,
		CAMERA_STATUS_INVALID_HANDLE = -2,
		CAMERA_STATUS_INVALID_PARAMETER = -3,
		CAMERA_STATUS_NO_DEVICE_FOUND = -4,
		CAMERA_STATUS_DEVICE_IS_OPENED = -5,
		CAMERA_STATUS_FILE_OPEN_FAILED = -6,
	}

	public enum emImageFormat : uint
	{
		CAMERA_MEDIA_TYPE_BGR8 = 0,
		CAMERA_MEDIA_TYPE_MONO8 = 1,
	}

	public struct tSdkCameraDevInfo
	{
		public byte[] acSn;
		public byte[] acProductName;
	}

	public struct tSdkResolutionRange
	{
		public int iWidthMax;
		public int iHeightMax;
	}

	public struct tSdkIspCapacity
	{
		public int bMonoSensor;
	}

	public struct tSdkCameraCapbility
	{
		public tSdkResolutionRange sResolutionRange;
		public tSdkIspCapacity sIspCapacity;
	}

	public struct tSdkImageResolution
	{
		public int iIndex;
		public byte[] acDescription;
		public uint uBinSumMode;
		public uint uBinAverageMode;
		public uint uSkipMode;
		public uint uResampleMask;
		public int iHOffsetFOV;
		public int iVOffsetFOV;
		public int iWidthFOV;
		public int iHeightFOV;
		public int iWidth;
		public int iHeight;
		public int iWidthZoomHd;
		public int iHeightZoomHd;
		public int iWidthZoomSw;
		public int iHeightZoomSw;
	}

	public struct tSdkFrameHead
	{
		public int iWidth;
		public int iHeight;
	}

	public delegate void CAMERA_SNAP_PROC(int hCamera, IntPtr pFrameBuffer, ref tSdkFrameHead pFrameHead, IntPtr pContext);

	public static class MvApi
	{
		///<summary> 
		///模拟的相机：按序列号保留，打开时恢复上电状态。出帧与改变图像的设置都锁住相机，设置返回后的帧都按新设置曝光
		///</summary> 
		private class Device
		{
			public const int WidthMax = 640, HeightMax = 480;
			public string Sn, Model;
			public bool Mono;
			public int Handle;
			public int Width, Height, TriggerMode;
			public double Exposure;
			public int[] Gain, Mirror;
			public emImageFormat IspOutFormat;
			public bool Playing;
			public CAMERA_SNAP_PROC Callback;
			public IntPtr Context;
			public readonly IntPtr Raw = Marshal.AllocHGlobal(WidthMax * HeightMax * 3);

			public void PowerOn(int handle)
			{
				Handle = handle;
				Width = WidthMax;
				Height = HeightMax;
				TriggerMode = 0;
				Exposure = 10000;
				Gain = new[] { 100, 100, 100 };
				Mirror = new[] { 0, 0 };
				IspOutFormat = Mono ? emImageFormat.CAMERA_MEDIA_TYPE_MONO8 : emImageFormat.CAMERA_MEDIA_TYPE_BGR8;
				Playing = false;
				Callback = null;
			}

			///<summary> 
			///曝光一帧到 Raw：彩色为 RGB24，黑白为 MONO8
			///</summary> 
			public void Expose()
			{
				int channels = Mono ? 1 : 3;
				byte[] frame = new byte[Width * Height * channels];
				for (int y = 0; y < Height; y++)
				{
					for (int x = 0; x < Width; x++)
					{
						int sx = Mirror[0] == 1 ? Width - 1 - x : x;
						int sy = Mirror[1] == 1 ? Height - 1 - y : y;
						double level = (sx * 200.0 / (Width - 1) + sy * 55.0 / (Height - 1)) * Exposure / 10000;
						for (int c = 0; c < channels; c++)
						{
							frame[(y * Width + x) * channels + c] = (byte)Math.Min(255, level * (Mono ? 100 : Gain[c]) / 100);
						}
					}
				}
				Marshal.Copy(frame, 0, Raw, frame.Length);
			}
		}

		private static readonly Dictionary<string, Device> s_Devices = new Dictionary<string, Device>();
		private static int s_NextHandle = 1;

		private static Device Find(int hCamera)
		{
			lock (s_Devices)
			{
				return s_Devices.Values.FirstOrDefault(d => hCamera != 0 && d.Handle == hCamera);
			}
		}

		private static byte[] Fixed(string text)
		{
			byte[] bytes = new byte[32];
			Encoding.ASCII.GetBytes(text, 0, Math.Min(text.Length, 31), bytes, 0);
			return bytes;
		}

		public static CameraSdkStatus CameraSdkInit(int iLanguageSel)
		{
			return CameraSdkStatus.CAMERA_STATUS_SUCCESS;
		}

		public static CameraSdkStatus CameraEnumerateDevice(out tSdkCameraDevInfo[] pCameraList)
		{
			string setting = Environment.GetEnvironmentVariable("MVSDK_CAMERAS") ?? "SIM0001,MV-SIM-C,color;SIM0002,MV-SIM-M,mono";
			List<tSdkCameraDevInfo> list = new List<tSdkCameraDevInfo>();
			lock (s_Devices)
			{
				foreach (string entry in setting.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
				{
					string[] f = entry.Split(',');
					if (!s_Devices.ContainsKey(f[0]))
					{
						s_Devices[f[0]] = new Device { Sn = f[0], Model = f.Length > 1 ? f[1] : "", Mono = f.Length > 2 && f[2] == "mono" };
					}
					list.Add(new tSdkCameraDevInfo { acSn = Fixed(f[0]), acProductName = Fixed(s_Devices[f[0]].Model) });
				}
			}
			pCameraList = list.ToArray();
			return list.Count > 0 ? CameraSdkStatus.CAMERA_STATUS_SUCCESS : CameraSdkStatus.CAMERA_STATUS_NO_DEVICE_FOUND;
		}

		public static CameraSdkStatus CameraInit(ref tSdkCameraDevInfo pCameraInfo, int emParamLoadMode, int emTeam, ref int pCameraHandle)
		{
			lock (s_Devices)
			{
				if (!s_Devices.TryGetValue(Encoding.ASCII.GetString(pCameraInfo.acSn).TrimEnd('\0'), out Device device))
					return CameraSdkStatus.CAMERA_STATUS_NO_DEVICE_FOUND;
				if (device.Handle != 0)
					return CameraSdkStatus.CAMERA_STATUS_DEVICE_IS_OPENED;
				device.PowerOn(s_NextHandle++);
				pCameraHandle = device.Handle;
				return CameraSdkStatus.CAMERA_STATUS_SUCCESS;
			}
		}

		public static CameraSdkStatus CameraUnInit(int hCamera)
		{
			Device device = Find(hCamera);
			if (device == null) return CameraSdkStatus.CAMERA_STATUS_INVALID_HANDLE;
			lock (device)
			{
				device.Playing = false;
				device.Handle = 0;
			}
			return CameraSdkStatus.CAMERA_STATUS_SUCCESS;
		}

		public static CameraSdkStatus CameraGetCapability(int hCamera, out tSdkCameraCapbility pCameraInfo)
		{
			pCameraInfo = new tSdkCameraCapbility();
			Device device = Find(hCamera);
			if (device == null) return CameraSdkStatus.CAMERA_STATUS_INVALID_HANDLE;
			pCameraInfo.sResolutionRange.iWidthMax = Device.WidthMax;
			pCameraInfo.sResolutionRange.iHeightMax = Device.HeightMax;
			pCameraInfo.sIspCapacity.bMonoSensor = device.Mono ? 1 : 0;
			return CameraSdkStatus.CAMERA_STATUS_SUCCESS;
		}

		public static CameraSdkStatus CameraSetIspOutFormat(int hCamera, uint uFormat)
		{
			Device device = Find(hCamera);
			if (device == null) return CameraSdkStatus.CAMERA_STATUS_INVALID_HANDLE;
			device.IspOutFormat = (emImageFormat)uFormat;
			return CameraSdkStatus.CAMERA_STATUS_SUCCESS;
		}

		public static CameraSdkStatus CameraSetResolutionForSnap(int hCamera, ref tSdkImageResolution pImageResolution)
		{
			Device device = Find(hCamera);
			if (device == null) return CameraSdkStatus.CAMERA_STATUS_INVALID_HANDLE;
			if (pImageResolution.iWidth < 1 || pImageResolution.iWidth > Device.WidthMax || pImageResolution.iHeight < 1 || pImageResolution.iHeight > Device.HeightMax)
				return CameraSdkStatus.CAMERA_STATUS_INVALID_PARAMETER;
			lock (device)
			{
				device.Width = pImageResolution.iWidth;
				device.Height = pImageResolution.iHeight;
			}
			return CameraSdkStatus.CAMERA_STATUS_SUCCESS;
		}

		///<summary> 
		///模拟相机没有自动曝光，曝光只随 CameraSetExposureTime 改变
		///</summary> 
		public static CameraSdkStatus CameraSetAeState(int hCamera, int bAeState)
		{
			Device device = Find(hCamera);
			if (device == null) return CameraSdkStatus.CAMERA_STATUS_INVALID_HANDLE;
			return CameraSdkStatus.CAMERA_STATUS_SUCCESS;
		}

		public static CameraSdkStatus CameraSetExposureTime(int hCamera, double fExposureTime)
		{
			Device device = Find(hCamera);
			if (device == null) return CameraSdkStatus.CAMERA_STATUS_INVALID_HANDLE;
			if (fExposureTime <= 0) return CameraSdkStatus.CAMERA_STATUS_INVALID_PARAMETER;
			lock (device)
			{
				device.Exposure = fExposureTime;
			}
			return CameraSdkStatus.CAMERA_STATUS_SUCCESS;
		}

		public static CameraSdkStatus CameraSetGain(int hCamera, int iRGain, int iGGain, int iBGain)
		{
			Device device = Find(hCamera);
			if (device == null) return CameraSdkStatus.CAMERA_STATUS_INVALID_HANDLE;
			lock (device)
			{
				device.Gain = new[] { iRGain, iGGain, iBGain };
			}
			return CameraSdkStatus.CAMERA_STATUS_SUCCESS;
		}

		public static CameraSdkStatus CameraSetTriggerMode(int hCamera, int iModeSel)
		{
			Device device = Find(hCamera);
			if (device == null) return CameraSdkStatus.CAMERA_STATUS_INVALID_HANDLE;
			if (iModeSel < 0 || iModeSel > 2) return CameraSdkStatus.CAMERA_STATUS_INVALID_PARAMETER;
			device.TriggerMode = iModeSel;
			return CameraSdkStatus.CAMERA_STATUS_SUCCESS;
		}

		public static CameraSdkStatus CameraGetTriggerMode(int hCamera, ref int piModeSel)
		{
			Device device = Find(hCamera);
			if (device == null) return CameraSdkStatus.CAMERA_STATUS_INVALID_HANDLE;
			piModeSel = device.TriggerMode;
			return CameraSdkStatus.CAMERA_STATUS_SUCCESS;
		}

		///<summary> 
		///iDir：0为水平(X)，1为垂直(Y)；bEnable：1为镜像
		///</summary> 
		public static CameraSdkStatus CameraSetHardwareMirror(int hCamera, int iDir, int bEnable)
		{
			Device device = Find(hCamera);
			if (device == null) return CameraSdkStatus.CAMERA_STATUS_INVALID_HANDLE;
			if (iDir < 0 || iDir > 1) return CameraSdkStatus.CAMERA_STATUS_INVALID_PARAMETER;
			lock (device)
			{
				device.Mirror[iDir] = bEnable != 0 ? 1 : 0;
			}
			return CameraSdkStatus.CAMERA_STATUS_SUCCESS;
		}

		public static CameraSdkStatus CameraGetHardwareMirror(int hCamera, int iDir, ref int pbEnable)
		{
			Device device = Find(hCamera);
			if (device == null) return CameraSdkStatus.CAMERA_STATUS_INVALID_HANDLE;
			if (iDir < 0 || iDir > 1) return CameraSdkStatus.CAMERA_STATUS_INVALID_PARAMETER;
			pbEnable = device.Mirror[iDir];
			return CameraSdkStatus.CAMERA_STATUS_SUCCESS;
		}

		public static CameraSdkStatus CameraSetCallbackFunction(int hCamera, CAMERA_SNAP_PROC pCallBack, IntPtr pContext, ref CAMERA_SNAP_PROC pCallbackOld)
		{
			Device device = Find(hCamera);
			if (device == null) return CameraSdkStatus.CAMERA_STATUS_INVALID_HANDLE;
			lock (device)
			{
				pCallbackOld = device.Callback;
				device.Callback = pCallBack;
				device.Context = pContext;
			}
			return CameraSdkStatus.CAMERA_STATUS_SUCCESS;
		}

		///<summary> 
		///进入工作模式：在后台线程送出一帧给回调
		///</summary> 
		public static CameraSdkStatus CameraPlay(int hCamera)
		{
			Device device = Find(hCamera);
			if (device == null) return CameraSdkStatus.CAMERA_STATUS_INVALID_HANDLE;
			device.Playing = true;
			ThreadPool.QueueUserWorkItem(_ =>
			{
				lock (device)
				{
					if (!device.Playing || device.Callback == null) return;
					device.Expose();
					tSdkFrameHead head = new tSdkFrameHead { iWidth = device.Width, iHeight = device.Height };
					device.Callback(device.Handle, device.Raw, ref head, device.Context);
				}
			});
			return CameraSdkStatus.CAMERA_STATUS_SUCCESS;
		}

		public static CameraSdkStatus CameraPause(int hCamera)
		{
			Device device = Find(hCamera);
			if (device == null) return CameraSdkStatus.CAMERA_STATUS_INVALID_HANDLE;
			lock (device)
			{
				device.Playing = false;
			}
			return CameraSdkStatus.CAMERA_STATUS_SUCCESS;
		}

		///<summary> 
		///把原始帧处理为ISP输出格式：BGR24 或 MONO8
		///</summary> 
		public static CameraSdkStatus CameraImageProcess(int hCamera, IntPtr pbyIn, IntPtr pbyOut, ref tSdkFrameHead pFrInfo)
		{
			Device device = Find(hCamera);
			if (device == null) return CameraSdkStatus.CAMERA_STATUS_INVALID_HANDLE;
			int pixels = pFrInfo.iWidth * pFrInfo.iHeight, inChannels = device.Mono ? 1 : 3;
			int outChannels = device.IspOutFormat == emImageFormat.CAMERA_MEDIA_TYPE_MONO8 ? 1 : 3;
			byte[] input = new byte[pixels * inChannels];
			byte[] output = new byte[pixels * outChannels];
			Marshal.Copy(pbyIn, input, 0, input.Length);
			for (int i = 0; i < pixels; i++)
			{
				for (int c = 0; c < outChannels; c++)
				{
					// RGB 转 BGR；转为单通道时取 G
					output[i * outChannels + c] = input[i * inChannels + (inChannels == 1 ? 0 : outChannels == 1 ? 1 : 2 - c)];
				}
			}
			Marshal.Copy(output, 0, pbyOut, output.Length);
			return CameraSdkStatus.CAMERA_STATUS_SUCCESS;
		}

		///<summary> 
		///叠加手动画在图像上的图形；模拟相机上没有画图
		///</summary> 
		public static CameraSdkStatus CameraImageOverlay(int hCamera, IntPtr pRgbBuffer, ref tSdkFrameHead pFrInfo)
		{
			return Find(hCamera) == null ? CameraSdkStatus.CAMERA_STATUS_INVALID_HANDLE : CameraSdkStatus.CAMERA_STATUS_SUCCESS;
		}

		///<summary> 
		///显示到预览窗口；此处没有预览窗口
		///</summary> 
		public static CameraSdkStatus CameraDisplayRGB24(int hCamera, IntPtr pRgbBuffer, ref tSdkFrameHead pFrInfo)
		{
			return Find(hCamera) == null ? CameraSdkStatus.CAMERA_STATUS_INVALID_HANDLE : CameraSdkStatus.CAMERA_STATUS_SUCCESS;
		}

		///<summary> 
		///把相机当前参数写入文件
		///</summary> 
		public static CameraSdkStatus CameraSaveParameterToFile(int hCamera, string sFileName)
		{
			Device device = Find(hCamera);
			if (device == null) return CameraSdkStatus.CAMERA_STATUS_INVALID_HANDLE;
			try
			{
				File.WriteAllLines(sFileName, new[] {
					"Exposure=" + device.Exposure,
					"Gain=" + string.Join(",", device.Gain),
					"TriggerMode=" + device.TriggerMode,
					"Mirror=" + string.Join(",", device.Mirror),
				});
			}
			catch (IOException)
			{
				return CameraSdkStatus.CAMERA_STATUS_FILE_OPEN_FAILED;
			}
			return CameraSdkStatus.CAMERA_STATUS_SUCCESS;
		}

		///<summary> 
		///从文件读回相机参数；文件不存在时不改变相机
		///</summary> 
		public static CameraSdkStatus CameraReadParameterFromFile(int hCamera, string sFileName)
		{
			Device device = Find(hCamera);
			if (device == null) return CameraSdkStatus.CAMERA_STATUS_INVALID_HANDLE;
			if (!File.Exists(sFileName)) return CameraSdkStatus.CAMERA_STATUS_FILE_OPEN_FAILED;
			Dictionary<string, string> values = File.ReadAllLines(sFileName).Select(l => l.Split('=')).Where(f => f.Length == 2).ToDictionary(f => f[0], f => f[1]);
			device.Exposure = double.Parse(values["Exposure"]);
			device.Gain = values["Gain"].Split(',').Select(int.Parse).ToArray();
			device.TriggerMode = int.Parse(values["TriggerMode"]);
			device.Mirror = values["Mirror"].Split(',').Select(int.Parse).ToArray();
			return CameraSdkStatus.CAMERA_STATUS_SUCCESS;
		}

		private static readonly Dictionary<CameraSdkStatus, string> s_ErrorStrings = new Dictionary<CameraSdkStatus, string>
		{
			{ CameraSdkStatus.CAMERA_STATUS_SUCCESS, "操作成功" },
			{ CameraSdkStatus.CAMERA_STATUS_FAILED, "操作失败" },
			{ CameraSdkStatus.CAMERA_STATUS_INVALID_HANDLE, "无效的相机句柄" },
			{ CameraSdkStatus.CAMERA_STATUS_INVALID_PARAMETER, "参数错误" },
			{ CameraSdkStatus.CAMERA_STATUS_NO_DEVICE_FOUND, "没有找到相机" },
			{ CameraSdkStatus.CAMERA_STATUS_DEVICE_IS_OPENED, "相机已被打开" },
			{ CameraSdkStatus.CAMERA_STATUS_FILE_OPEN_FAILED, "文件打开失败" },
		};

		public static string CameraGetErrorString(CameraSdkStatus iStatusCode)
		{
			return s_ErrorStrings.TryGetValue(iStatusCode, out string text) ? text : "未知错误" + (int)iStatusCode;
		}
	}
}
