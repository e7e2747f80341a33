/*
 * Holds the settings for six fixed camera slots in the static m_ListPar, plus static flags shared
 * by the whole module. LoadPar and SavePar move the slot settings to and from
 * XProfIniFile_CameraPara, with each boolean stored as 0 for true and 1 for false.
 * LoadCameraConfig and SaveCameraConfig move a camera's SDK parameters to and from a per-slot
 * file. Both need the slot's handle, which InitCameraDevice sets first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using CL_CCDBasicDataType;
using CL_LogNote;
using MVSDK;

namespace CM_MindVision
{
	public class Class_Par
	{
		/// <summary>
		/// CCD名称
		/// </summary>
		public const string CCDName = "MindVision"; 
		///<summary> 
		///文件名
		///</summary> 
		public static readonly string m_FileName = Application.StartupPath + "\\CCDConfig";
		///<summary> 
		///相机参数列表
		///</summary> 
		public static List<Class_Par> m_ListPar = new List<Class_Par>{new Class_Par(),new Class_Par(),
			new Class_Par(),new Class_Par(),new Class_Par(),new Class_Par()};
		///<summary> 
		///相机是否开启
		///</summary> 
		public bool m_Open = false; 
		///<summary> 
		///相机所属模式
		///</summary> 
		public int m_CCDMode = 0;
		///<summary> 
		///相机在使用中
		///</summary> 
		public bool m_Using = false; 
		///<summary> 
		///相机句柄
		///</summary> 
		public int m_hCamera = 0;
		///<summary> 
		///是否按序列号识别相机
		///</summary> 
		public static bool m_UsingCheckchSerialNumber = false; 
		///<summary> 
		///相机的序列号
		///</summary> 
		public string m_chSerialNumber = "";
		///<summary> 
		///是否X镜像
		///</summary> 
		public bool m_XReverse = false; 
		/// <summary>
		/// 是否Y镜像
		/// </summary>
		public bool m_YReverse = false;
		///<summary> 
		///CCD 数量
		///</summary> 
		public static int CCDCount = 0;

		///<summary> 
		///在初始化的时候获得相机名称的方法
		///</summary> 
		public static string GetSN(byte[] snByte)
		{
			// The whole array is decoded, so any zero padding remains as '\0' characters; callers
			// therefore match with Contains rather than equality.
			ASCIIEncoding asciiEncoding = new ASCIIEncoding();
			string sn = asciiEncoding.GetString(snByte);
			return sn;
		}

		///<summary> 
		///获得相机的index
		///</summary> 
		public static int SnGetCCDIndex(string CameraSN)
		{
			// Returns the first slot whose serial is a substring of CameraSN, or -1 if none is.
			// Example: with slot 2 set to "A123" and no earlier match, "A12345" gives 2.
			int search_index = -1;
			for (int i = 0; i < m_ListPar.Count; i++)
			{
				if (CameraSN.Contains(m_ListPar[i].m_chSerialNumber))
				{
					search_index = i;
					break;
				}
			}
			return search_index; 
		}

		///<summary> 
		///保存参数
		///</summary> 
		public static void SavePar()
		{
			for (int i = 0; i < m_ListPar.Count; i++)
			{
				XProfIniFile_CameraPara.Instance.WriteInt(CCDName + i.ToString(), "m_CCDMode", m_ListPar[i].m_CCDMode);
				// Booleans are written inverted, true as 0 and false as 1, which matches the == 0
				// tests in LoadPar.
				XProfIniFile_CameraPara.Instance.WriteInt(CCDName + i.ToString(), "m_Open", m_ListPar[i].m_Open ? 0 : 1);
				XProfIniFile_CameraPara.Instance.WriteInt(CCDName + i.ToString(), "m_XReverse", m_ListPar[i].m_XReverse ? 0 : 1);
				XProfIniFile_CameraPara.Instance.WriteInt(CCDName + i.ToString(), "m_YReverse", m_ListPar[i].m_YReverse ? 0 : 1);
				XProfIniFile_CameraPara.Instance.Write(CCDName + i.ToString(), "m_chSerialNumber", m_ListPar[i].m_chSerialNumber);
			}
			XProfIniFile_CameraPara.Instance.WriteInt(CCDName, "m_UsingCheckchSerialNumber", m_UsingCheckchSerialNumber ? 0 : 1);
		}


		///<summary> 
		///加载参数
		///</summary> 
		public static void LoadPar()
		{
			bool spareOpen = true;
			for (int i = 0; i < m_ListPar.Count; i++)
			{
				m_ListPar[i].m_CCDMode = XProfIniFile_CameraPara.Instance.ReadInt(CCDName + i.ToString(), "m_CCDMode", 0);
				// A missing key reads as the default 1, which means false, so an unsaved slot
				// starts closed and unmirrored.
				m_ListPar[i].m_Open = XProfIniFile_CameraPara.Instance.ReadInt(CCDName + i.ToString(), "m_Open", 1) == 0;
				m_ListPar[i].m_XReverse = XProfIniFile_CameraPara.Instance.ReadInt(CCDName + i.ToString(), "m_XReverse", 1) == 0;
				m_ListPar[i].m_YReverse = XProfIniFile_CameraPara.Instance.ReadInt(CCDName + i.ToString(), "m_YReverse", 1) == 0;
				m_ListPar[i].m_chSerialNumber = XProfIniFile_CameraPara.Instance.Read(CCDName + i.ToString(), "m_chSerialNumber", "");
				if (m_ListPar[i].m_Open)
				{
					spareOpen = false;
				}
			}

			//没有设置序列号的相机标记为NoSet
			for(int i = 0;i< m_ListPar.Count; i++)
			{
				if(m_ListPar[i].m_chSerialNumber.Length==0)
				{
					// Blank serials become "NoSet" because every string contains the empty string,
					// which would make such a slot match any camera in SnGetCCDIndex.
					m_ListPar[i].m_chSerialNumber = "NoSet";
				}
			}

			//是否按序列号识别
			m_UsingCheckchSerialNumber = XProfIniFile_CameraPara.Instance.ReadInt(CCDName, "m_UsingCheckchSerialNumber", 1) == 0;

			//所有CCD都没有打开，默认全部打开
			if (spareOpen)
			{
				// When no slot was open, all six are opened and each slot's mode is set to its
				// index; for example, slot 3 gets mode 3.
				for (int i = 0; i < m_ListPar.Count; i++)
				{
					m_ListPar[i].m_Open = true;
					m_ListPar[i].m_CCDMode = i;
				}
			}
		}

		/// <summary>
		/// 加载相机配置
		/// </summary>
		public static void LoadCameraConfig(int CCDIndex)
		{
			// Does nothing unless the slot is open and in use, and takes the camera handle from
			// this list.
			if (m_ListPar[CCDIndex].m_Open && m_ListPar[CCDIndex].m_Using)
			{
				string FileName = m_FileName + "\\MindVision\\CCD" + CCDIndex.ToString() + ".config";
				MvApi.CameraReadParameterFromFile(m_ListPar[CCDIndex].m_hCamera, FileName);
			}
		}

		/// <summary>
		/// 保存相机配置
		/// </summary>
		public static void SaveCameraConfig(int CCDIndex)
		{
			if (m_ListPar[CCDIndex].m_Open && m_ListPar[CCDIndex].m_Using)
			{
				// The MindVision folder is created on the first save.
				if (!Directory.Exists(m_FileName + "\\MindVision")) Directory.CreateDirectory(m_FileName + "\\MindVision");
				string FileName = m_FileName + "\\MindVision\\CCD" + CCDIndex.ToString() + ".config";
				MvApi.CameraSaveParameterToFile(m_ListPar[CCDIndex].m_hCamera, FileName);
			}
		}


	}
}
