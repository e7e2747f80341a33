/*
 * Exercises the MindVision camera module against a simulated SDK, through the Class_CameraBasic
 * calls a host would make and through the Class_ToolMindVision singleton. It covers opening
 * cameras by order or by serial number, exposure, RGB gain, trigger mode, mirroring, saving and
 * loading settings, and the parameter dialog. The module keeps its state in statics, so the
 * constructor resets that state before each test and Dispose closes the cameras and deletes the
 * INI directory afterwards. Most tests call InitCameraDevice first, because the getters and
 * setters act on opened cameras.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using CL_CCDBasicDataType;
using CM_MindVision;
using Emgu.CV;
using MVSDK;
using Xunit;

namespace tests
{
	///<summary> 
	///模块保存静态状态：每个测试从干净的INI目录与六个新的相机参数开始，结束时关闭相机
	///</summary> 
	public class CameraTests : IDisposable
	{
		/// <summary>
		/// Declared as the base type but built as the MindVision class, so every call goes through
		/// the abstract entry points.
		/// </summary>
		private readonly Class_CameraBasic m_Camera = new Class_Camera_MindVision();

		public CameraTests()
		{
			// Deleting first removes settings left by an earlier run, so each test starts with no
			// INI.
			DeleteConfig();
			// Clearing the variable gives the default simulated device list: SIM0001 (colour) and
			// SIM0002 (mono), as the dialog test shows.
			Environment.SetEnvironmentVariable("MVSDK_CAMERAS", null);
			// Six fresh slots, indexed 0 to 5, which is the range SetTiggerMode checks.
			Class_Par.m_ListPar = Enumerable.Range(0, 6).Select(i => new Class_Par()).ToList();
			Class_Par.m_UsingCheckchSerialNumber = false;
			Class_CameraBasic.externTrigerStartDelegate = null;
			Class_CameraBasic.externTrigerFinishDelegate = null;
			// Clearing the singleton's list keeps camera entries from the previous test from being
			// reused.
			Class_ToolMindVision.Instance.m_ListClass_Camera.Clear();
		}

		public void Dispose()
		{
			// Releases the SDK handles so that the next test can open the same devices again.
			m_Camera.CloseCameraDevice();
			DeleteConfig();
		}

		private static void DeleteConfig()
		{
			if (Directory.Exists(Class_Par.m_FileName)) Directory.Delete(Class_Par.m_FileName, true);
		}

		/// <summary>
		/// For example, index 1 gives m_FileName + "\MindVision\CCD1.config".
		/// </summary>
		private static string CameraConfig(int index)
		{
			return Class_Par.m_FileName + "\\MindVision\\CCD" + index + ".config";
		}

		private static byte Pixel(Mat mat, int x, int y, int channel)
		{
			// Offset is y*Step + x*channels + channel, so pixel (320,0), channel 0 of a 3-channel
			// frame is byte 960 of row 0.
			return Marshal.ReadByte(mat.DataPointer, y * mat.Step + x * mat.NumberOfChannels + channel);
		}

		[Fact]
		public void GetCameraName_DescribesTheDriver()
		{
			CameraInfoEx info = m_Camera.GetCameraName();
			Assert.Equal("迈德威视相机", info.CameraName);
			Assert.Equal("2.1.124_多相机", info.m_SoftVER);
		}

		[Fact]
		public void OpenByOrder_NoIni_OpensBothCamerasAndGrabsTheirFrames()
		{
			// With no INI, cameras fill slots in enumeration order, and the return value is the
			// number opened.
			Assert.Equal(2, m_Camera.InitCameraDevice());

			Mat colour = m_Camera.GetCameraIntptr(0);
			Assert.Equal(new[] { 640, 480, 3 }, new[] { colour.Width, colour.Height, colour.NumberOfChannels });
			Assert.Equal(1, m_Camera.GetCameraIntptr(1).NumberOfChannels);
			// Slot 3 holds no camera, so the lookup gives null instead of throwing.
			Assert.Null(m_Camera.GetCameraIntptr(3));
		}

		[Fact]
		public void OpenByOrder_SevenCameras_OpensSixSlotsAndLeavesTheSeventh()
		{
			// Seven mono devices, SEVEN0 to SEVEN6, in the ';'-separated "name,M,mono" form the
			// simulated SDK reads.
			Environment.SetEnvironmentVariable("MVSDK_CAMERAS", string.Join(";", Enumerable.Range(0, 7).Select(i => "SEVEN" + i + ",M,mono")));

			Assert.NotEqual(0, m_Camera.InitCameraDevice());

			Assert.NotNull(m_Camera.GetCameraIntptr(5));
			MvApi.CameraEnumerateDevice(out tSdkCameraDevInfo[] devices);
			int hCamera = 0;
			// Initialising the seventh device directly shows that the six slots did not claim it.
			Assert.Equal(CameraSdkStatus.CAMERA_STATUS_SUCCESS, MvApi.CameraInit(ref devices[6], -1, -1, ref hCamera));
			MvApi.CameraUnInit(hCamera);
		}

		[Fact]
		public void OpenBySerial_OpensTheMatchedCameraInItsSlotOnly()
		{
			// With serial matching on, a camera goes into the slot whose serial number it matches,
			// not into its enumeration position.
			Class_Par.m_UsingCheckchSerialNumber = true;
			Class_Par.m_ListPar[3].m_Open = true;
			Class_Par.m_ListPar[3].m_chSerialNumber = "SIM0002";
			Class_Par.SavePar();

			Assert.Equal(1, m_Camera.InitCameraDevice());

			Assert.Equal(1, m_Camera.GetCameraIntptr(3).NumberOfChannels);
			// SIM0001 matches no slot, so slot 0 stays empty.
			Assert.Null(m_Camera.GetCameraIntptr(0));
		}

		[Fact]
		public void SetCameraExposure_SetsTheCameraAndSavesItsConfig()
		{
			m_Camera.InitCameraDevice();
			Mat first = m_Camera.GetCameraIntptr(1);
			byte before = Pixel(first, 320, 0, 0);

			m_Camera.SetCameraExposure(1, 20000);
			// Slot 3 has no camera, so no CCD3.config is written (checked below).
			m_Camera.SetCameraExposure(3, 20000);

			Assert.Contains("Exposure=20000", File.ReadAllLines(CameraConfig(1)));
			Assert.False(File.Exists(CameraConfig(3)));
			// Raising the exposure to 20000 doubles the simulated pixel at (320,0).
			Assert.Equal(2 * before, Pixel(m_Camera.GetCameraIntptr(1), 320, 0, 0));
			// 黑白帧：先取得的图像不随SDK缓冲区的下一帧改变
			Assert.Equal(before, Pixel(first, 320, 0, 0));
		}

		[Fact]
		public void SetRGBGain_ShowsInTheNextFrame_AndUnusedSlotFails()
		{
			m_Camera.InitCameraDevice();
			Mat first = m_Camera.GetCameraIntptr(0);
			byte before = Pixel(first, 320, 0, 0);

			// 0 means success; a slot without a camera returns nonzero.
			Assert.Equal(0, m_Camera.SetRGBGain(0, 100, 50, 200));
			Assert.NotEqual(0, m_Camera.SetRGBGain(3, 100, 50, 200));

			Mat mat = m_Camera.GetCameraIntptr(0);
			// BGR：B 为 R 的两倍，G 为 R 的一半
			Assert.Equal(new[] { 200, 50, 100 }, new[] { 0, 1, 2 }.Select(c => (int)Pixel(mat, 320, 0, c)).ToArray());
			// 彩色帧：先取得的图像不随共用的RGB缓冲区的下一帧改变
			Assert.Equal(before, Pixel(first, 320, 0, 0));
		}

		[Fact]
		public void SetTiggerMode_StoresTheModeOnlyOnSuccess_AndRefusesBadSlots()
		{
			m_Camera.InitCameraDevice();

			// The third argument is the CCD mode, stored in the slot and in the INI section
			// "MindVision1" on success.
			Assert.True(Class_ToolMindVision.Instance.SetTiggerMode(1, TiggerModeEnum.软触发, 4));
			Assert.Equal(4, Class_Par.m_ListPar[1].m_CCDMode);
			Assert.Equal(4, XProfIniFile_CameraPara.Instance.ReadInt("MindVision1", "m_CCDMode", -1));

			// Slot 2 has no device, so the call fails and the slot keeps its earlier mode 2.
			Assert.False(Class_ToolMindVision.Instance.SetTiggerMode(2, TiggerModeEnum.软触发, 5));
			Assert.Equal(2, Class_Par.m_ListPar[2].m_CCDMode);
			Assert.Equal("设置相机 返回操作结果失败", Class_ToolMindVision.Instance.m_ErrMessage);

			// Index 6 fails the range check; the unopened-slot error is then forced by clearing
			// m_Open.
			Assert.False(Class_ToolMindVision.Instance.SetTiggerMode(6, TiggerModeEnum.软触发));
			Assert.Equal("相机索引[0,5]", Class_ToolMindVision.Instance.m_ErrMessage);
			Class_Par.m_ListPar[0].m_Open = false;
			Assert.False(Class_ToolMindVision.Instance.SetTiggerMode(0, TiggerModeEnum.软触发));
			Assert.Equal("当前相机未被打开", Class_ToolMindVision.Instance.m_ErrMessage);
		}

		[Fact]
		public void HardwareTrigger_RunsTheHostsTriggerFlowWithTheStartAnswer()
		{
			m_Camera.InitCameraDevice();
			StringWriter output = new StringWriter();
			TextWriter console = Console.Out;
			// The stub UC_Main writes its call to the console, so output is captured, synchronised
			// because the trigger flow is awaited through an event.
			Console.SetOut(TextWriter.Synchronized(output));
			ManualResetEvent finished = new ManualResetEvent(false);
			List<int> finishModes = new List<int>();
			// The start delegate's answer (3) replaces the requested mode 1, as the checks after
			// the wait show.
			Class_CameraBasic.externTrigerStartDelegate = () => 3;
			// A lock guards the list because the test reads it only after waiting on the event.
			Class_CameraBasic.externTrigerFinishDelegate = mode => { lock (finishModes) finishModes.Add(mode); finished.Set(); };
			try
			{
				Assert.True(Class_ToolMindVision.Instance.SetTiggerMode(0, TiggerModeEnum.硬触发, 1));
				Assert.True(finished.WaitOne(5000));
			}
			finally
			{
				// Restored in finally so that a timed-out wait does not leave the console
				// redirected.
				Console.SetOut(console);
			}

			Assert.Equal(3, Class_Par.m_ListPar[0].m_CCDMode);
			Assert.Contains("DealT1Ordor(3, False, True)", output.ToString());
			lock (finishModes) Assert.All(finishModes, mode => Assert.Equal(3, mode));
			Assert.NotNull(m_Camera.GetCameraIntptr(0));
		}

		[Fact]
		public void SetMirror_IsReadBackByGetMirrorAndFlipsTheFrame()
		{
			m_Camera.InitCameraDevice();
			// Starting values are opposite to the ones set, so GetMirror must overwrite both.
			bool XReverse = false, YReverse = true;

			Assert.True(Class_ToolMindVision.Instance.SetMirror(1, true, false));
			Class_ToolMindVision.Instance.GetMirror(1, ref XReverse, ref YReverse);

			Assert.True(XReverse);
			Assert.False(YReverse);
			Mat mat = m_Camera.GetCameraIntptr(1);
			// After the X flip, column 0 must be brighter than column 639.
			Assert.True(Pixel(mat, 0, 0, 0) > Pixel(mat, 639, 0, 0));
		}

		[Fact]
		public void Settings_SaveAndLoadRoundTrip()
		{
			Class_Par.m_ListPar[2].m_Open = true;
			Class_Par.m_ListPar[2].m_CCDMode = 7;
			Class_Par.m_ListPar[2].m_XReverse = true;
			Class_Par.m_ListPar[2].m_chSerialNumber = "AB12";
			Class_Par.m_UsingCheckchSerialNumber = true;
			Class_Par.SavePar();
			// Replacing the in-memory state forces LoadPar to restore it from the file.
			Class_Par.m_ListPar = Enumerable.Range(0, 6).Select(i => new Class_Par()).ToList();
			Class_Par.m_UsingCheckchSerialNumber = false;

			Class_Par.LoadPar();

			Class_Par par = Class_Par.m_ListPar[2];
			Assert.Equal(new object[] { true, 7, true, false, "AB12" }, new object[] { par.m_Open, par.m_CCDMode, par.m_XReverse, par.m_YReverse, par.m_chSerialNumber });
			Assert.False(Class_Par.m_ListPar[1].m_Open);
			Assert.Equal("NoSet", Class_Par.m_ListPar[1].m_chSerialNumber);
			Assert.True(Class_Par.m_UsingCheckchSerialNumber);
			// The slot-2 serial "AB12" is found inside the padded string, giving 2; "CD34" matches
			// no slot and gives -1.
			Assert.Equal(2, Class_Par.SnGetCCDIndex("XXAB12\0\0"));
			Assert.Equal(-1, Class_Par.SnGetCCDIndex("CD34"));
		}

		[Fact]
		public void Settings_NoOpenSlotOpensAllSixWithModeI()
		{
			// With no INI, LoadPar opens all six slots, giving slot i the mode i.
			Class_Par.LoadPar();

			Assert.All(Enumerable.Range(0, 6), i => Assert.True(Class_Par.m_ListPar[i].m_Open && Class_Par.m_ListPar[i].m_CCDMode == i));
		}

		[Fact]
		public void CameraParaDialog_ListsCamerasAndSavesEdits()
		{
			m_Camera.InitCameraDevice();
			using (Form_CameraPara form = new Form_CameraPara())
			{
				form.Show();
				// Each entry starts with the serial number followed by a space.
				Assert.Equal(new[] { "SIM0001", "SIM0002" }, form.listBox_Camera.Items.Cast<string>().Select(s => s.Split(' ')[0]));
				Assert.Equal(6, form.dataGridView_Par.Rows.Count);

				// Column 1 holds the serial number and column 2 the X mirror, as the checks after
				// the reload show.
				form.dataGridView_Par.Rows[1].Cells[1].Value = "SIM0002";
				form.dataGridView_Par.Rows[1].Cells[2].Value = true;
				form.button_Save.PerformClick();
			}

			Class_Par.LoadPar();
			Assert.Equal("SIM0002", Class_Par.m_ListPar[1].m_chSerialNumber);
			Assert.True(Class_Par.m_ListPar[1].m_XReverse);
			bool XReverse = false, YReverse = false;
			Class_ToolMindVision.Instance.GetMirror(1, ref XReverse, ref YReverse);
			Assert.True(XReverse);
		}

		[Fact]
		public void CloseCameraDevice_ReleasesTheCameras_AndTheNextOpenLoadsTheirConfig()
		{
			Assert.Equal(2, m_Camera.InitCameraDevice());
			m_Camera.SetCameraExposure(0, 5000);

			m_Camera.CloseCameraDevice();

			Assert.Equal(2, m_Camera.InitCameraDevice());
			// Reopening loads CCD0.config, so the 5000 exposure gives the value 50 at (320,0).
			Assert.Equal(50, Pixel(m_Camera.GetCameraIntptr(0), 320, 0, 0));
		}
	}
}
