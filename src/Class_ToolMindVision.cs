/*
 * Offers extra per-slot camera operations through one lazily created shared instance, and keeps
 * the list of enumerated cameras that InitCameraDevice fills. Trigger mode and mirroring go to the
 * SDK through the handle stored in Class_Par.m_ListPar, so they work only after InitCameraDevice
 * has opened the slot. Failing calls return false and leave their reason in m_ErrMessage, which is
 * not cleared on success.
 */
using System;
using System.Collections.Generic;
using CL_CCDBasicDataType;
using MVSDK;

namespace CM_MindVision
{
	///<summary> 
	///相机的额外操作写在这里
	///</summary> 
	public class Class_ToolMindVision
	{

		/// <summary>
		/// Filled by InitCameraDevice with one entry per enumerated camera, matched or not.
		/// </summary>
		public List<Class_Camera> m_ListClass_Camera = new List<Class_Camera>();

        #region  单例
        public Class_ToolMindVision()
        { }

        private static Class_ToolMindVision _instance = null;

        public static Class_ToolMindVision Instance
        {
            get
            {
                // Created on first access.
                if (_instance == null)
                    _instance = new Class_ToolMindVision();
                return _instance;
            }
        }
        #endregion

        /// <summary>
        /// 失败原因
        /// </summary>
        public string m_ErrMessage { get; private set; }

		/// <summary>
		/// 设置触发模式
		/// </summary>
		public  bool SetTiggerMode(int CCDIndex, TiggerModeEnum tiggerModeEnum, int CCDMode = 0)
		{
			try
			{
				// Only slots 0 to 5 are accepted, matching the six entries in Class_Par.m_ListPar.
				if(CCDIndex < 0 || CCDIndex >5)
				{
					m_ErrMessage = "相机索引[0,5]";
					return false ;
				}
				if(!Class_Par.m_ListPar[CCDIndex].m_Open)
				{
					m_ErrMessage = "当前相机未被打开";
					return false ;
				}
				int iTriggerMode = (int)tiggerModeEnum;
				if (MvApi.CameraSetTriggerMode(Class_Par.m_ListPar[CCDIndex].m_hCamera, iTriggerMode) == CameraSdkStatus.CAMERA_STATUS_SUCCESS)
				{
					// On success the slot's CCD mode is stored and all slot settings are saved;
					// mode 2 also calls CameraPlay.
					Class_Par.m_ListPar[CCDIndex].m_CCDMode = CCDMode;
					Class_Par.SavePar();
					if (iTriggerMode == 2)
					{
						MvApi.CameraPlay(Class_Par.m_ListPar[CCDIndex].m_hCamera);
					}

					return true;
				}
				else
				{
					m_ErrMessage = "设置相机 返回操作结果失败";
					return false;
				}
			}
			catch (Exception ex)
			{
				m_ErrMessage  = "SetTiggerMode发生异常" + ex.ToString();
				return false;
			}
		}

		///<summary> 
		///设置镜像-基于新的接口可以设置上下左右镜像了-0为代表 设置为1代表镜像获得此时相机是哪个镜像
		///</summary> 
		public  bool SetMirror(int CCDIndex,bool XReverse,bool YReverse)
		{
			// Capture is paused while the mirror changes, and CameraPlay runs again on every exit
			// path. Direction 0 carries X and 1 carries Y, and CCDIndex is not range-checked here.
			MvApi.CameraPause(Class_Par.m_ListPar[CCDIndex].m_hCamera);
			CameraSdkStatus status = MvApi.CameraSetHardwareMirror(Class_Par.m_ListPar[CCDIndex].m_hCamera, 0, XReverse?1:0);
			if (status != CameraSdkStatus.CAMERA_STATUS_SUCCESS)
			{
				MvApi.CameraPlay(Class_Par.m_ListPar[CCDIndex].m_hCamera);
				m_ErrMessage = "设置X镜像设置异常" + status.ToString();
				return false;
			}
			status = MvApi.CameraSetHardwareMirror(Class_Par.m_ListPar[CCDIndex].m_hCamera, 1, YReverse ? 1 : 0);
			if (status != CameraSdkStatus.CAMERA_STATUS_SUCCESS)
			{
				MvApi.CameraPlay(Class_Par.m_ListPar[CCDIndex].m_hCamera);
				m_ErrMessage = "设置Y镜像设置异常" + status.ToString();
				return false;
			}
			MvApi.CameraPlay(Class_Par.m_ListPar[CCDIndex].m_hCamera);
			return true;
		}

		///<summary> 
		///获得X和Y镜像
		///</summary> 
		public void GetMirror(int CCDIndex, ref bool  XReverse, ref bool  YReverse)
		{
			//获得镜像后显示正常
			int iXMirror = 0;
			
			MvApi.CameraGetHardwareMirror(Class_Par.m_ListPar[CCDIndex].m_hCamera, 0,ref iXMirror);
			int iYMirror=0;
			
			MvApi.CameraGetHardwareMirror(Class_Par.m_ListPar[CCDIndex].m_hCamera, 1,ref iYMirror);
			// A mirror value of 1 reads as true; any other value reads as false.
			XReverse = iXMirror == 1;
			YReverse = iYMirror == 1;
		}
    }
}
