using System;
using System.Windows.Forms;
using CL_CCDBasicDataType;
using MVSDK;

namespace CM_MindVision
{
	///<summary> 
	///相机设置界面：查看枚举到的相机，编辑六个相机参数与按序列号识别开关
	///</summary> 
	public partial class Form_CameraPara : Form
	{
		public Form_CameraPara()
		{
			InitializeComponent();
			ShowPar();
		}

		///<summary> 
		///显示枚举到的相机与相机参数；使用中的相机镜像与触发模式从相机读取
		///</summary> 
		private void ShowPar()
		{
			foreach (Class_Camera camera in Class_ToolMindVision.Instance.m_ListClass_Camera)
			{
				listBox_Camera.Items.Add(camera.SN.TrimEnd('\0') + "    " + camera.Model.TrimEnd('\0'));
			}
			Column_TiggerMode.Items.AddRange(Enum.GetNames(typeof(TiggerModeEnum)));
			for (int i = 0; i < Class_Par.m_ListPar.Count; i++)
			{
				Class_Par par = Class_Par.m_ListPar[i];
				bool XReverse = par.m_XReverse;
				bool YReverse = par.m_YReverse;
				int tiggerMode = 0;
				if (par.m_Using)
				{
					Class_ToolMindVision.Instance.GetMirror(i, ref XReverse, ref YReverse);
					MvApi.CameraGetTriggerMode(par.m_hCamera, ref tiggerMode);
				}
				dataGridView_Par.Rows.Add(par.m_Open, par.m_chSerialNumber, XReverse, YReverse, par.m_CCDMode.ToString(), ((TiggerModeEnum)tiggerMode).ToString());
				dataGridView_Par.Rows[i].HeaderCell.Value = "CCD" + i.ToString();
			}
			checkBox_UsingSN.Checked = Class_Par.m_UsingCheckchSerialNumber;
		}

		///<summary> 
		///保存：写回相机参数，对使用中的相机设置镜像与触发模式，再保存INI
		///</summary> 
		private void button_Save_Click(object sender, EventArgs e)
		{
			dataGridView_Par.EndEdit();
			for (int i = 0; i < Class_Par.m_ListPar.Count; i++)
			{
				DataGridViewCellCollection cells = dataGridView_Par.Rows[i].Cells;
				Class_Par par = Class_Par.m_ListPar[i];
				par.m_Open = Convert.ToBoolean(cells[Column_Open.Index].Value);
				par.m_chSerialNumber = Convert.ToString(cells[Column_SN.Index].Value);
				par.m_XReverse = Convert.ToBoolean(cells[Column_XReverse.Index].Value);
				par.m_YReverse = Convert.ToBoolean(cells[Column_YReverse.Index].Value);
				int.TryParse(Convert.ToString(cells[Column_CCDMode.Index].Value), out par.m_CCDMode);
				if (!par.m_Using) continue;
				if (!Class_ToolMindVision.Instance.SetMirror(i, par.m_XReverse, par.m_YReverse))
				{
					MessageBox.Show("CCD" + i.ToString() + "：" + Class_ToolMindVision.Instance.m_ErrMessage);
				}
				TiggerModeEnum tiggerMode = (TiggerModeEnum)Enum.Parse(typeof(TiggerModeEnum), Convert.ToString(cells[Column_TiggerMode.Index].Value));
				if (!Class_ToolMindVision.Instance.SetTiggerMode(i, tiggerMode, par.m_CCDMode))
				{
					MessageBox.Show("CCD" + i.ToString() + "：" + Class_ToolMindVision.Instance.m_ErrMessage);
				}
			}
			Class_Par.m_UsingCheckchSerialNumber = checkBox_UsingSN.Checked;
			Class_Par.SavePar();
		}
	}
}
