/*
 * Drives MindVision cameras through MVSDK for the six slots held in Class_Par.m_ListPar.
 * InitCameraDevice loads the slot settings and enumerates devices. It maps each device to a slot,
 * either by serial substring or by enumeration order. It then opens the camera, allocates its RGB
 * buffer, registers ImageCaptureCallback and starts streaming. The callback copies each frame into
 * the slot's Mat, runs the external-trigger flow in trigger mode 2, and sets the slot's event.
 * GetCameraIntptr waits on that event, so InitCameraDevice must run before any per-slot call.
 * CloseCameraDevice releases the handles and buffers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using CL_CCDBasicDataType;
using CL_LogNote;
using Emgu.CV;
using Emgu.CV.Structure;
using FormTextShow;
using MVSDK;
using WCLCCDMotion;

namespace CM_MindVision
{
	public class Class_Camera_MindVision : Class_CameraBasic
	{
		///<summary> 
		///对外公开的名称
		///</summary> 
		public const string m_CameraNanme = "Camera_MindVision"; 

		private List<tSdkCameraDevInfo> m_list_hDev = new List<tSdkCameraDevInfo>();
		/// <summary>
		/// Value InitCameraDevice returns: the matched-camera count copied from Class_Par.CCDCount,
		/// or 0 after any failure.
		/// </summary>
		private int m_numDevices = 0;
		/// <summary>
		/// Static and sized in InitCameraDevice to the number of slots, indexed by slot; null
		/// until then, which CloseCameraDevice checks for.
		/// </summary>
		public static CAMERA[] m_CameraList; 
		private int[] m_camaraExposure;

		///<summary> 
		///单个相机的运行数据
		///</summary> 
		public struct CAMERA
		{
			/// <summary>
			/// CAMERA is a struct, so code writes through m_CameraList[index].field to change the
			/// array element in place; copying an element into a local would change only the copy.
			/// This event is reset by GetCameraIntptr and set by ImageCaptureCallback at the end of
			/// each frame.
			/// </summary>
			public ManualResetEvent GetMatManualResetEvent;
			public byte[] m_bytes;
			public tSdkCameraDevInfo m_hDev;
			/// <summary>
			/// Holds the slot index until CameraInit takes it by ref and replaces it with the SDK
			/// handle; ImageCaptureCallback finds a frame's slot by matching this value.
			/// </summary>
			public int m_hCamera;
			/// <summary>
			/// Left at its default, so IntPtr.Zero is the context handed to the SDK along with the
			/// callback.
			/// </summary>
			public IntPtr m_iCaptureCallbackCtx;
			/// <summary>
			/// Storing the delegate here keeps a managed reference to it for as long as the native
			/// SDK may call it.
			/// </summary>
			public CAMERA_SNAP_PROC m_CaptureCallback;
			public CAMERA_SNAP_PROC pCaptureCallOld;
			public string m_camera_name;
			public Bitmap m_bitmap_temp;
			public tSdkCameraCapbility tCameraCapability;
			/// <summary>
			/// Latest frame, replaced by a fresh clone on each callback and disposed by
			/// CloseCameraDevice.
			/// </summary>
			public Mat m_imgOut;
			/// <summary>
			/// Unmanaged RGB24 target of CameraImageProcess, sized for the sensor's maximum
			/// resolution and freed in CloseCameraDevice.
			/// </summary>
			public IntPtr m_ImageBuffer;
			public IntPtr m_ImageBufferSnapshot;
		}
		
		#region IMagic3DBasic 
		///<summary> 
		///获取相机的名称
		///</summary> 
		public override CameraInfoEx GetCameraName()
		{
			// Returns a descriptor built only from constants; no device is queried, and
			// m_IsHaveDevice is 0 here.
			CameraInfoEx cameraInfo = new CameraInfoEx(); 
			cameraInfo.CameraName = "迈德威视相机"; 
			cameraInfo.m_IsHaveDevice = 0; 
			cameraInfo.m_SoftVER = "2.1.124_多相机"; 
			cameraInfo.m_WriteName = "dev01"; 
			cameraInfo.m_ChangeTime = "2020-02-08";
			return cameraInfo;
		}
		///<summary> 
		///相机初始化
		///</summary> 
		public override int InitCameraDevice()
		{
			try
			{
				Class_Note.Instance.ShowNote("InitCameraDevice"); 
				//初始化SDK
				MvApi.CameraSdkInit(1);
				//可以用来读取配置文件
				Class_Par.LoadPar(); 

				//枚举设备，并建立设备列表
				CameraSdkStatus status = MvApi.CameraEnumerateDevice(out tSdkCameraDevInfo[] cameraList);
				// On enumeration failure nothing is opened or allocated, and the static
				// m_CameraList keeps whatever it held before.
				if (status != CameraSdkStatus.CAMERA_STATUS_SUCCESS)
				{
					m_numDevices = 0;
					Class_Note.Instance.ShowNote("没有找到相机，如果已经接上相机，可能是权限不够，请尝试使用管理员权限运行程序。");
					return 0;
				}

				//获得识别文件配置符合的相机数量
				Class_Par.CCDCount = 0;
				// This first pass only counts. Every enumerated camera goes into the tool's camera
				// list. CCDCount rises once for each camera whose serial contains some slot's
				// configured serial, or once for every camera when serial matching is off. Because
				// LoadPar turns blank serials into "NoSet", an unconfigured slot matches only a
				// serial that contains that text.
				for (int i = 0; i < cameraList.Length; i++) 
				{
					// Both the serial and the product name are decoded with GetSN, so any padding
					// bytes in the SDK arrays stay in the strings.
					Class_ToolMindVision.Instance.m_ListClass_Camera.Add(new Class_Camera(Class_Par.GetSN(cameraList[i].acSn),Class_Par.GetSN(cameraList[i].acProductName)));
					
					if (Class_Par.m_UsingCheckchSerialNumber)
					{
						for (int search_index = 0;search_index< Class_Par.m_ListPar.Count; search_index++)
						{
							if (Class_Par.GetSN(cameraList[i].acSn).Contains(Class_Par.m_ListPar[search_index].m_chSerialNumber))
							{
								Class_Note.Instance.ShowNote("识别OK" + Class_Par.GetSN(cameraList[i].acSn) + "   " + Class_Par.m_ListPar[search_index].m_chSerialNumber);
								Class_Par.CCDCount++;
								break;
							}
						}
					}
					else
					{
						Class_Note.Instance.ShowNote("++");
						Class_Par.CCDCount++;
					}
				}

				//设备数量
				Class_Note.Instance.ShowNote("相机数量" + Class_Par.CCDCount.ToString());
				// The array is indexed by slot, so it holds every slot, even with fewer cameras.
				m_CameraList = new CAMERA[Class_Par.m_ListPar.Count];
				// The returned count is this matched count, not the number of cameras opened in
				// the loop below.
				m_numDevices = Class_Par.CCDCount;
				//相机初始化
				if (null != cameraList)
				{
					for (int i = 0; i < cameraList.Length; i++)
					{
						// Enumeration indices above 5 are ignored; m_ListPar holds only six slots
						// (0 to 5).
						if (i > 5) break;
						// Serial mode: the slot comes from SnGetCCDIndex, the first slot whose
						// serial is a substring of the camera's. Unmatched cameras are skipped,
						// and m_Open is not checked on this path.
						if (Class_Par.m_UsingCheckchSerialNumber)
						{
							int search_index = Class_Par.SnGetCCDIndex(Class_Par.GetSN(cameraList[i].acSn));
							if (search_index == -1)
							{
								continue; 
							}

							Class_Par.m_ListPar[search_index].m_Using = true; 
							//相机初始化
							m_CameraList[search_index].m_hDev = cameraList[i];
							m_CameraList[search_index].GetMatManualResetEvent = new ManualResetEvent(false); 
							m_CameraList[search_index].m_hCamera = search_index;	
							 status = MvApi.CameraInit(ref m_CameraList[search_index].m_hDev, -1, -1, ref m_CameraList[search_index].m_hCamera);

							// The handle must be copied into Class_Par before LoadCameraConfig,
							// which reads the camera handle from Class_Par.m_ListPar rather than
							// from m_CameraList.
							if (status == CameraSdkStatus.CAMERA_STATUS_SUCCESS)
							{
								//需要设置一下成员，方便其他地方使用这些数据
								Class_Par.m_ListPar[search_index].m_hCamera = m_CameraList[search_index].m_hCamera;

								//获得相机的特性描述
								MvApi.CameraGetCapability(m_CameraList[search_index].m_hCamera, out m_CameraList[search_index].tCameraCapability);

								//申请一块用来生成RGB数据的buffer
								//这块内存的大小为： 图像宽 x 图像高 x 3
								m_CameraList[search_index].m_ImageBuffer =
									Marshal.AllocHGlobal(m_CameraList[search_index].tCameraCapability.sResolutionRange.iWidthMax * m_CameraList[search_index].tCameraCapability.sResolutionRange.iHeightMax * 3 + 1024);
								// Each buffer is max width × max height × 3 plus 1024 bytes; for a
								// 1280 × 1024 sensor that is 3,932,160 + 1024 = 3,933,184 bytes,
								// enough for one full-size RGB24 frame.
								m_CameraList[search_index].m_ImageBufferSnapshot =
									Marshal.AllocHGlobal(m_CameraList[search_index].tCameraCapability.sResolutionRange.iWidthMax * m_CameraList[search_index].tCameraCapability.sResolutionRange.iHeightMax * 3 + 1024);

								//如果是黑白相机，需要设置ISP输出为MONO格式。
								if (m_CameraList[search_index].tCameraCapability.sIspCapacity.bMonoSensor != 0)
								{
									// Mono output is one byte per pixel, which matches the Gray
									// image that ImageCaptureCallback builds from the raw frame
									// buffer.
									MvApi.CameraSetIspOutFormat(m_CameraList[search_index].m_hCamera, (uint)emImageFormat.CAMERA_MEDIA_TYPE_MONO8);
								}

								//只修改分辨率描述结构体的宽和高，然后调用接口设置下去。
								tSdkImageResolution tResolution = new tSdkImageResolution();
								tResolution.uSkipMode = 0;
								tResolution.uBinAverageMode = 0;
								tResolution.uBinSumMode = 0;
								tResolution.uResampleMask = 0;
								tResolution.iVOffsetFOV = 0;
								tResolution.iHOffsetFOV = 0;
								// The snap resolution is the full field of view at maximum width
								// and height with zero offsets, skip, binning and zoom, so every
								// frame fits the buffers allocated above.
								tResolution.iWidthFOV = m_CameraList[search_index].tCameraCapability.sResolutionRange.iWidthMax;
								tResolution.iHeightFOV = m_CameraList[search_index].tCameraCapability.sResolutionRange.iHeightMax;
								tResolution.iWidth = tResolution.iWidthFOV;
								tResolution.iHeight = tResolution.iHeightFOV;
								//预览和抓图设置为同样的分辨率
								tResolution.iIndex = 0xff;
								tResolution.acDescription = new byte[32];
								tResolution.iWidthZoomHd = 0;
								tResolution.iHeightZoomHd = 0;
								tResolution.iWidthZoomSw = 0;
								tResolution.iHeightZoomSw = 0;
								MvApi.CameraSetResolutionForSnap(m_CameraList[search_index].m_hCamera, ref tResolution);

								//加载配置文件
								Class_Par.LoadCameraConfig(search_index);
								//关闭自动曝光
								MvApi.CameraSetAeState(m_CameraList[search_index].m_hCamera, 0);

								//设置图像处理的回调函数
								m_CameraList[search_index].m_CaptureCallback = new CAMERA_SNAP_PROC(ImageCaptureCallback);
								// Auto exposure was switched off after LoadCameraConfig, so a
								// loaded file cannot leave it on. From here on, frames arrive in
								// ImageCaptureCallback, and the SDK returns any previous callback
								// in pCaptureCallOld.
								MvApi.CameraSetCallbackFunction(m_CameraList[search_index].m_hCamera, m_CameraList[search_index].m_CaptureCallback, m_CameraList[search_index].m_iCaptureCallbackCtx, ref m_CameraList[search_index].pCaptureCallOld);

								//进入工作模式，开始接收图像
								MvApi.CameraPlay(m_CameraList[search_index].m_hCamera);
							}
							else
							{
								// A single failed CameraInit aborts the whole init, closes the
								// cameras opened before it and reports zero devices.
								CloseCameraDevice();
								m_numDevices = 0;
								Class_Note.Instance.ShowNote(string.Format("相机初始化错误，错误码{0},错误原因是", status) + MvApi.CameraGetErrorString(status));
								return 0;
							}

						}
						else
						{
							// Order mode: enumeration index i is the slot itself, and cameras
							// whose slot has m_Open false are skipped without being opened.
							if (!Class_Par.m_ListPar[i].m_Open) continue; 
							Class_Par.m_ListPar[i].m_Using = true;
							//相机初始化
							m_CameraList[i].m_hDev = cameraList[i];
							m_CameraList[i].GetMatManualResetEvent = new ManualResetEvent(false); 
							m_CameraList[i].m_hCamera = i;
							status = MvApi.CameraInit(ref m_CameraList[i].m_hDev, -1, -1, ref m_CameraList[i].m_hCamera);
							// Setup below matches the serial branch, with mirroring added before
							// streaming starts.
							if (status == CameraSdkStatus.CAMERA_STATUS_SUCCESS)
							{
								//需要设置一下成员，方便其他地方使用这些数据
								Class_Par.m_ListPar[i].m_hCamera = m_CameraList[i].m_hCamera;

								//获得相机的特性描述
								MvApi.CameraGetCapability(m_CameraList[i].m_hCamera, out m_CameraList[i].tCameraCapability);

								//申请一块用来生成RGB数据的buffer
								//这块内存的大小为： 图像宽 x 图像高 x 3
								m_CameraList[i].m_ImageBuffer =
									Marshal.AllocHGlobal(m_CameraList[i].tCameraCapability.sResolutionRange.iWidthMax * m_CameraList[i].tCameraCapability.sResolutionRange.iHeightMax * 3 + 1024);
								m_CameraList[i].m_ImageBufferSnapshot =
									Marshal.AllocHGlobal(m_CameraList[i].tCameraCapability.sResolutionRange.iWidthMax * m_CameraList[i].tCameraCapability.sResolutionRange.iHeightMax * 3 + 1024);

								//如果是黑白相机，需要设置ISP输出为MONO格式。
								if (m_CameraList[i].tCameraCapability.sIspCapacity.bMonoSensor != 0)
								{
									MvApi.CameraSetIspOutFormat(m_CameraList[i].m_hCamera, (uint)emImageFormat.CAMERA_MEDIA_TYPE_MONO8);
								}

								//只修改分辨率描述结构体的宽和高，然后调用接口设置下去。
								tSdkImageResolution tResolution = new tSdkImageResolution();
								tResolution.uSkipMode = 0;
								tResolution.uBinAverageMode = 0;
								tResolution.uBinSumMode = 0;
								tResolution.uResampleMask = 0;
								tResolution.iVOffsetFOV = 0;
								tResolution.iHOffsetFOV = 0;
								tResolution.iWidthFOV = m_CameraList[i].tCameraCapability.sResolutionRange.iWidthMax;
								tResolution.iHeightFOV = m_CameraList[i].tCameraCapability.sResolutionRange.iHeightMax;
								tResolution.iWidth = tResolution.iWidthFOV;
								tResolution.iHeight = tResolution.iHeightFOV;
								//预览和抓图设置为同样的分辨率
								tResolution.iIndex = 0xff;
								tResolution.acDescription = new byte[32];
								tResolution.iWidthZoomHd = 0;
								tResolution.iHeightZoomHd = 0;
								tResolution.iWidthZoomSw = 0;
								tResolution.iHeightZoomSw = 0;
								MvApi.CameraSetResolutionForSnap(m_CameraList[i].m_hCamera, ref tResolution);

								//加载配置文件
								Class_Par.LoadCameraConfig(i);
								//关闭自动曝光
								MvApi.CameraSetAeState(m_CameraList[i].m_hCamera, 0);

								//设置图像处理的回调函数
								m_CameraList[i].m_CaptureCallback = new CAMERA_SNAP_PROC(ImageCaptureCallback);
								MvApi.CameraSetCallbackFunction(m_CameraList[i].m_hCamera, m_CameraList[i].m_CaptureCallback, m_CameraList[i].m_iCaptureCallbackCtx, ref m_CameraList[i].pCaptureCallOld);

								// Mirroring from the slot's m_XReverse and m_YReverse is applied
								// only on this path. A failure is logged and initialization
								// continues. SetMirror ends with its own CameraPlay.
								if(!Class_ToolMindVision.Instance.SetMirror(i, Class_Par.m_ListPar[i].m_XReverse, Class_Par.m_ListPar[i].m_YReverse))
								{
									Class_Note.Instance.ShowNote("相机设置镜像失败，错误原因是" + Class_ToolMindVision.Instance.m_ErrMessage);
								}

								//进入工作模式，开始接收图像
								MvApi.CameraPlay(m_CameraList[i].m_hCamera);
							}
							else
							{
								CloseCameraDevice();
								m_numDevices = 0;
								Class_Note.Instance.ShowNote(string.Format("相机初始化错误，错误码{0},错误原因是", status) + MvApi.CameraGetErrorString(status));
								return 0;
							}
						}

					}
				}
			}
			catch (Exception ex)
			{
				// An exception returns 0 without closing the cameras already opened in this call.
				Class_Note.Instance.ShowNote("CM_MindVision打开相机异常：" + ex);
				return 0;
			}

			return m_numDevices;
		}

		/// <summary>
		/// 采集回调处理程序
		/// 此回调函数中的处理仅推荐简单快速的代码处理，过多的消息处理会影响相机的传输速率。
		/// </summary>
		/// <param name="hCamera">相机的句柄，指示是哪个相机的回调函数</param>
		/// <param name="pFrameBuffer">处理后的图像数据</param>
		/// <param name="pFrameHead">图像的帧头信息，包含了图像的分辨率、曝光时间等，详细见帧头结构体的定义</param>
		/// <param name="pContext">用户定义的额外上下文参数，需要注意的是，这个值只是原始传递给相机SDK的一个拷贝，用户实际的传入数据不会被拷贝，所以如果需要访问此变量，一定要注意数据的有效性。</param>
		private void ImageCaptureCallback(Int32 hCamera, IntPtr pFrameBuffer, ref tSdkFrameHead pFrameHead, IntPtr pContext)
		{
			// Stays at slot 0 when no slot holds this handle.
			int search_index = 0; 
			for (int i = 0; i < m_CameraList.Length; i++)
			{
				if (m_CameraList[i].m_hCamera == hCamera)
				{
					search_index = i;
					break;
				}
			}

			// bMonoSensor picks the path: colour frames are processed by the SDK into the slot's
			// RGB24 buffer first, while mono frames are wrapped straight from the raw buffer.
			if (m_CameraList[search_index].tCameraCapability.sIspCapacity.bMonoSensor == 0)
			{
				//彩色相机：处理为RGB24后再生成图像
				MvApi.CameraImageProcess(m_CameraList[search_index].m_hCamera, pFrameBuffer, m_CameraList[search_index].m_ImageBuffer, ref pFrameHead);
				MvApi.CameraImageOverlay(m_CameraList[search_index].m_hCamera, m_CameraList[search_index].m_ImageBuffer, ref pFrameHead); //融合手动在图片上的画图方块
				MvApi.CameraDisplayRGB24(m_CameraList[search_index].m_hCamera, m_CameraList[search_index].m_ImageBuffer, ref pFrameHead);
				// The Mat is copied out of m_ImageBuffer, so the next frame leaves the previously
				// returned Mat unchanged.
				m_CameraList[search_index].m_imgOut = new Image<Bgr, Byte>(pFrameHead.iWidth, pFrameHead.iHeight, pFrameHead.iWidth * 3, m_CameraList[search_index].m_ImageBuffer).Mat.Clone();
			}
			else
			{
				// Mono frames are copied out of the SDK frame buffer, which is only valid during the
				// callback, with a stride equal to the width.
				m_CameraList[search_index].m_imgOut = new Image<Gray, Byte>(pFrameHead.iWidth, pFrameHead.iHeight, pFrameHead.iWidth, pFrameBuffer).Mat.Clone();
			}

			//主要是外部触发相关
			try
			{
				// In trigger mode 2 the external-trigger flow runs on the callback thread. The
				// start delegate, if set, picks the slot's CCD mode, DealT1Ordor handles that
				// mode, and then the finish delegate receives the same mode.
				int iTriggerMode = 0;
				MvApi.CameraGetTriggerMode(hCamera, ref iTriggerMode);
				if (iTriggerMode == 2)
				{
					//开始触发-获取外触发所属CCD流程
					if (Class_CameraBasic.externTrigerStartDelegate != null)
					{
						Class_Par.m_ListPar[search_index].m_CCDMode = Class_CameraBasic.externTrigerStartDelegate();
					}
					//调用内部触发结束流程 
					UC_Main.Instance.DealT1Ordor(Class_Par.m_ListPar[search_index].m_CCDMode, false, true);
					
					//完成外触发
					if (Class_CameraBasic.externTrigerFinishDelegate != null)
					{
						Class_CameraBasic.externTrigerFinishDelegate(Class_Par.m_ListPar[search_index].m_CCDMode);
					}
				}
			}
			catch (Exception ex)
			{
				// Exceptions are caught here so the event below is still set and a waiting
				// GetCameraIntptr is released.
				Class_Note.Instance.ShowNote("CM_MindVision 外触发异常：" + ex.ToString());
			}
			// Signals that m_imgOut now holds this frame.
			m_CameraList[search_index].GetMatManualResetEvent.Set();
		}
		///<summary> 
		///设置相机的曝光
		///</summary> 
		///<param name="Exposure">设置曝光值</param> 
		public override void SetCameraExposure(int index, int Exposure)
		{
			try
			{
				// Slots not opened by InitCameraDevice are ignored without a message.
				if (!Class_Par.m_ListPar[index].m_Using) return;
				CameraSdkStatus status = MvApi.CameraSetExposureTime(m_CameraList[index].m_hCamera, Exposure);
				if (status != CameraSdkStatus.CAMERA_STATUS_SUCCESS)
				{
					Class_Note.Instance.ShowNote("设置曝光异常" + status.ToString());
					Form_Output.Instance.ShowTexts("设置曝光异常" + status.ToString());
				}
				else
				{
					Class_Note.Instance.ShowNote("设置曝光" + Exposure.ToString() + "状态" + status.ToString());
					Form_Output.Instance.ShowTexts("设置曝光" + Exposure.ToString() + "状态" + status.ToString());
				}
				// The camera's parameters are saved to its config file after every call, whether
				// or not the exposure change succeeded; SaveCameraConfig writes only when the slot
				// is both open and in use.
				Class_Par.SaveCameraConfig(index);
			}
			catch (Exception ex)
			{
				Class_Note.Instance.ShowNote("设置曝光异常" + ex.ToString());
				Form_Output.Instance.ShowTexts("设置曝光异常" + ex.ToString());
			}
		}
		

		///<summary> 
		///通过相机得到Bitmap
		///</summary> 
		public override Mat GetCameraIntptr(int index)
		{
			try
			{
				//查询当前是否为外触发
				int iTriggerMode = 0;
				// The trigger mode is read before the m_Using check, through the handle stored in
				// Class_Par.
				MvApi.CameraGetTriggerMode(Class_Par.m_ListPar[index].m_hCamera, ref iTriggerMode);
				if (iTriggerMode == 2)
				{
					// In external-trigger mode the last frame from the callback is returned at
					// once, which is null if none has arrived yet; no capture is started.
					return m_CameraList[index].m_imgOut;
				}

				if (!Class_Par.m_ListPar[index].m_Using) return null;		
				// Reset comes before CameraPlay so a signal left from an earlier frame cannot
				// satisfy the wait below.
				m_CameraList[index].GetMatManualResetEvent.Reset(); 
				MvApi.CameraPlay(Class_Par.m_ListPar[index].m_hCamera);
				// Waits up to 5000 ms for the callback, and a timeout returns null. The Mat
				// returned is the slot's own object, replaced on the next frame and disposed by
				// CloseCameraDevice.
				if(m_CameraList[index].GetMatManualResetEvent.WaitOne(5000))
				{
					return m_CameraList[index].m_imgOut;
				}
				else
				{
					Class_Note.Instance.ShowNote("CM_MindVision 采集异常请装最新的相机驱动");
					Form_Output.Instance.ShowTexts("CM_MindVision 采集异常请装最新的相机驱动");
					return null;
				}
			}
			catch (Exception ex)
			{
				Class_Note.Instance.ShowNote("CM_MindVision 采集异常：" + ex.ToString());
				Form_Output.Instance.ShowTexts("CM_MindVision 采集异常：" + ex.ToString());
				return null;
			}

		}

		///<summary> 
		///设置相机RGB增益
		///</summary> 
		public override int SetRGBGain(int index,int R, int G, int B)
		{
			try
			{
				// Slots that were never opened are left alone.
				if (!Class_Par.m_ListPar[index].m_Using) return -1;
				CameraSdkStatus status = MvApi.CameraSetGain(m_CameraList[index].m_hCamera, R, G, B);
				if (status != CameraSdkStatus.CAMERA_STATUS_SUCCESS)
				{
					Class_Note.Instance.ShowNote("设置RGB增益异常" + status.ToString());
					Form_Output.Instance.ShowTexts("设置RGB增益异常" + status.ToString());
				}
				// The SDK status is returned as an int; -1 is returned for an unused slot or an
				// exception.
				return (int)status;
			}
			catch (Exception ex)
			{
				Class_Note.Instance.ShowNote("设置RGB增益异常" + ex.ToString());
				Form_Output.Instance.ShowTexts("设置RGB增益异常" + ex.ToString());
				return -1;
			}
		}
		///<summary> 
		///设置外触发方式
		///</summary> 
		private void SetExternTriger(bool bExt, int nNum, int nType)
		{
		}

		///<summary> 
		///设置相机其他参数int类型，后续可能出rgb增益等参数
		///</summary> 
		///<param name="index">相机编号</param> 
		///<param name="p1">参数1：rgb增益R的值，其他参数说明略</param> 
		///<param name="p2">参数2：rgb增益G的值</param> 
		///<param name="p3">参数3：rgb增益B的值</param> 
		public override int SetOtherPara01(int index, int p1, int p2, int p3)
		{
			return 0;
		}

		///<summary> 
		///设置相机其他参数double类型
		///</summary> 
		///<param name="index">相机编号</param> 
		///<param name="p1">double类型参数，说明略</param> 
		///<param name="p2">double类型参数，说明略</param> 
		///<param name="p3">double类型参数，说明略</param> 
		public override int SetOtherPara02(int index, double p1, double p2, double p3)
		{
			return 0;
		}

		///<summary> 
		///调出相机设置界面
		///</summary> 
		public override void OpenCameraPara(int index)
		{
			// The dialog is modal, so this call blocks until the dialog closes.
			Form_CameraPara form_Camera = new Form_CameraPara(); 
			form_Camera.ShowDialog();
		}

		///<summary> 
		///关闭相机
		///</summary> 
		public override void CloseCameraDevice()
		{
			// Any exception ends the loop and is discarded without logging.
			try
			{
				// The array is null until InitCameraDevice allocates it, so a close before init
				// does nothing.
				if (m_CameraList == null) return;
				// Every slot is processed, including slots never opened, whose handle and buffers
				// are still at their defaults.
				for (int i = 0; i < m_CameraList.Length; i++)
				{
					if (m_CameraList[i].m_imgOut != null)
					{
						m_CameraList[i].m_imgOut.Dispose();
					}

					MvApi.CameraPause(m_CameraList[i].m_hCamera);

					//相机反初始化。释放资源
					MvApi.CameraUnInit(m_CameraList[i].m_hCamera);
					//释放图像缓存
					Marshal.FreeHGlobal(m_CameraList[i].m_ImageBuffer);
					Marshal.FreeHGlobal(m_CameraList[i].m_ImageBufferSnapshot);
					// Zeroing the pointers makes a repeated close free nothing twice, since
					// Marshal.FreeHGlobal ignores IntPtr.Zero.
					m_CameraList[i].m_ImageBuffer = m_CameraList[i].m_ImageBufferSnapshot = IntPtr.Zero;
					m_CameraList[i].m_hCamera = 0; 
				}
			}
			catch (Exception)
			{

 
			}
		}
		#endregion

		#region "外触发相关"
		private List<bool> m_ExternTriger = new List<bool>();
		private List<int> m_ExternFlowIndex = new List<int>();
		private List<ExternTrigerType> m_exType = new List<ExternTrigerType>();
		#endregion


		#region Obselte
		private int Open0 = XProfIniFile_CameraPara.Instance.ReadInt("MindVision_System", "Open0", 1);
		private int RX0 = XProfIniFile_CameraPara.Instance.ReadInt("MindVision_System", "RX0", 0);
		private int RY0 = XProfIniFile_CameraPara.Instance.ReadInt("MindVision_System", "RY0", 0);
		private int Open1 = XProfIniFile_CameraPara.Instance.ReadInt("MindVision_System", "Open1", 0);
		private int RX1 = XProfIniFile_CameraPara.Instance.ReadInt("MindVision_System", "RX1", 0);
		private int RY1 = XProfIniFile_CameraPara.Instance.ReadInt("MindVision_System", "RY1", 0);
		private int Open2 = XProfIniFile_CameraPara.Instance.ReadInt("MindVision_System", "Open2", 0);
		private int RX2 = XProfIniFile_CameraPara.Instance.ReadInt("MindVision_System", "RX2", 0);
		private int RY2 = XProfIniFile_CameraPara.Instance.ReadInt("MindVision_System", "RY2", 0);
		private int Open3 = XProfIniFile_CameraPara.Instance.ReadInt("MindVision_System", "Open3", 0);
		private int RX3 = XProfIniFile_CameraPara.Instance.ReadInt("MindVision_System", "RX3", 0);
		private int RY3 = XProfIniFile_CameraPara.Instance.ReadInt("MindVision_System", "RY3", 0);
		private int Open4 = XProfIniFile_CameraPara.Instance.ReadInt("MindVision_System", "Open4", 0);
		private int RX4 = XProfIniFile_CameraPara.Instance.ReadInt("MindVision_System", "RX4", 0);
		private int RY4 = XProfIniFile_CameraPara.Instance.ReadInt("MindVision_System", "RY4", 0);
		private int Open5 = XProfIniFile_CameraPara.Instance.ReadInt("MindVision_System", "Open5", 0);
		private int RX5 = XProfIniFile_CameraPara.Instance.ReadInt("MindVision_System", "RX5", 0);
		private int RY5 = XProfIniFile_CameraPara.Instance.ReadInt("MindVision_System", "RY5", 0);
		#endregion

		#region Obselete
		private List<bool> m_enableExternTriger = new List<bool>();
		private List<int> m_nExternFlowIndex = new List<int>();
		private List<ExternTrigerType> m_externType = new List<ExternTrigerType>();
		#endregion
	}
}
