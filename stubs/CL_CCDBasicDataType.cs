// 替身：宿主程序的库 CL_CCDBasicDataType（相机基类、相机信息、触发模式与参数INI文件）。
// 宿主程序不在此处，这里只写本模块、示例与测试调用到的成员。
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using IniParser;
using IniParser.Model;

namespace CL_CCDBasicDataType
{
	///<summary> 
	///相机信息
	///</summary> 
	public class CameraInfoEx
	{
		public string CameraName = "";
		public int m_IsHaveDevice = 0;
		public string m_SoftVER = "";
		public string m_WriteName = "";
		public string m_ChangeTime = "";
	}

	///<summary> 
	///触发模式，2为硬件触发
	///</summary> 
	public enum TiggerModeEnum
	{
		连续采集 = 0,
		软触发 = 1,
		硬触发 = 2,
	}

	///<summary> 
	///外触发类型
	///</summary> 
	public enum ExternTrigerType
	{
		上升沿 = 0,
		下降沿 = 1,
	}

	///<summary> 
	///宿主程序调用的相机基类
	///</summary> 
	public abstract class Class_CameraBasic
	{
		///<summary> 
		///外触发开始：返回该帧所属的CCD模式
		///</summary> 
		public static Func<int> externTrigerStartDelegate;
		///<summary> 
		///外触发完成
		///</summary> 
		public static Action<int> externTrigerFinishDelegate;

		public abstract CameraInfoEx GetCameraName();
		public abstract int InitCameraDevice();
		public abstract void SetCameraExposure(int index, int Exposure);
		public abstract Emgu.CV.Mat GetCameraIntptr(int index);
		public abstract int SetRGBGain(int index, int R, int G, int B);
		public abstract int SetOtherPara01(int index, int p1, int p2, int p3);
		public abstract int SetOtherPara02(int index, double p1, double p2, double p3);
		public abstract void OpenCameraPara(int index);
		public abstract void CloseCameraDevice();
	}

	///<summary> 
	///相机参数INI文件（CCDConfig/CameraPara.ini），每次调用都读写文件
	///</summary> 
	public class XProfIniFile_CameraPara
	{
		private static XProfIniFile_CameraPara _instance = null;

		public static XProfIniFile_CameraPara Instance
		{
			get
			{
				if (_instance == null)
					_instance = new XProfIniFile_CameraPara();
				return _instance;
			}
		}

		///<summary> 
		///INI文件名
		///</summary> 
		public readonly string m_FileName = Path.Combine(Application.StartupPath, "CCDConfig", "CameraPara.ini");

		private readonly FileIniDataParser m_Parser = new FileIniDataParser();

		private IniData ReadData()
		{
			return File.Exists(m_FileName) ? m_Parser.ReadFile(m_FileName) : new IniData();
		}

		public string Read(string Section, string Key, string Default)
		{
			lock (this)
			{
				string value = ReadData()[Section]?[Key];
				return value ?? Default;
			}
		}

		public void Write(string Section, string Key, string Value)
		{
			lock (this)
			{
				IniData data = ReadData();
				data.Sections.AddSection(Section);
				data[Section][Key] = Value;
				Directory.CreateDirectory(Path.GetDirectoryName(m_FileName));
				m_Parser.WriteFile(m_FileName, data, new UTF8Encoding(false));
			}
		}

		public int ReadInt(string Section, string Key, int Default)
		{
			return int.TryParse(Read(Section, Key, ""), out int value) ? value : Default;
		}

		public void WriteInt(string Section, string Key, int Value)
		{
			Write(Section, Key, Value.ToString());
		}
	}
}
