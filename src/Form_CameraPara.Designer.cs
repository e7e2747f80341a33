namespace CM_MindVision
{
	partial class Form_CameraPara
	{
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		/// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows 窗体设计器生成的代码

		/// <summary>
		/// 设计器支持所需的方法 - 不要修改
		/// 使用代码编辑器修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.label_Camera = new System.Windows.Forms.Label();
			this.listBox_Camera = new System.Windows.Forms.ListBox();
			this.label_Par = new System.Windows.Forms.Label();
			this.dataGridView_Par = new System.Windows.Forms.DataGridView();
			this.Column_Open = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.Column_SN = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column_XReverse = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.Column_YReverse = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.Column_CCDMode = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column_TiggerMode = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.checkBox_UsingSN = new System.Windows.Forms.CheckBox();
			this.button_Save = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.dataGridView_Par)).BeginInit();
			this.SuspendLayout();
			// 
			// label_Camera
			// 
			this.label_Camera.AutoSize = true;
			this.label_Camera.Location = new System.Drawing.Point(12, 9);
			this.label_Camera.Name = "label_Camera";
			this.label_Camera.Text = "枚举到的相机（序列号  型号）";
			// 
			// listBox_Camera
			// 
			this.listBox_Camera.Location = new System.Drawing.Point(12, 28);
			this.listBox_Camera.Name = "listBox_Camera";
			this.listBox_Camera.Size = new System.Drawing.Size(560, 82);
			// 
			// label_Par
			// 
			this.label_Par.AutoSize = true;
			this.label_Par.Location = new System.Drawing.Point(12, 120);
			this.label_Par.Name = "label_Par";
			this.label_Par.Text = "相机参数（CCD0 至 CCD5）";
			// 
			// dataGridView_Par
			// 
			this.dataGridView_Par.AllowUserToAddRows = false;
			this.dataGridView_Par.AllowUserToDeleteRows = false;
			this.dataGridView_Par.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.Column_Open,
			this.Column_SN,
			this.Column_XReverse,
			this.Column_YReverse,
			this.Column_CCDMode,
			this.Column_TiggerMode});
			this.dataGridView_Par.Location = new System.Drawing.Point(12, 139);
			this.dataGridView_Par.Name = "dataGridView_Par";
			this.dataGridView_Par.RowHeadersWidth = 60;
			this.dataGridView_Par.Size = new System.Drawing.Size(560, 190);
			// 
			// Column_Open
			// 
			this.Column_Open.HeaderText = "打开";
			this.Column_Open.Name = "Column_Open";
			this.Column_Open.Width = 50;
			// 
			// Column_SN
			// 
			this.Column_SN.HeaderText = "序列号";
			this.Column_SN.Name = "Column_SN";
			this.Column_SN.Width = 120;
			// 
			// Column_XReverse
			// 
			this.Column_XReverse.HeaderText = "X镜像";
			this.Column_XReverse.Name = "Column_XReverse";
			this.Column_XReverse.Width = 55;
			// 
			// Column_YReverse
			// 
			this.Column_YReverse.HeaderText = "Y镜像";
			this.Column_YReverse.Name = "Column_YReverse";
			this.Column_YReverse.Width = 55;
			// 
			// Column_CCDMode
			// 
			this.Column_CCDMode.HeaderText = "模式";
			this.Column_CCDMode.Name = "Column_CCDMode";
			this.Column_CCDMode.Width = 50;
			// 
			// Column_TiggerMode
			// 
			this.Column_TiggerMode.HeaderText = "触发模式";
			this.Column_TiggerMode.Name = "Column_TiggerMode";
			this.Column_TiggerMode.Width = 100;
			// 
			// checkBox_UsingSN
			// 
			this.checkBox_UsingSN.AutoSize = true;
			this.checkBox_UsingSN.Location = new System.Drawing.Point(12, 340);
			this.checkBox_UsingSN.Name = "checkBox_UsingSN";
			this.checkBox_UsingSN.Text = "按序列号识别相机";
			// 
			// button_Save
			// 
			this.button_Save.Location = new System.Drawing.Point(472, 336);
			this.button_Save.Name = "button_Save";
			this.button_Save.Size = new System.Drawing.Size(100, 28);
			this.button_Save.Text = "保存";
			this.button_Save.Click += new System.EventHandler(this.button_Save_Click);
			// 
			// Form_CameraPara
			// 
			this.ClientSize = new System.Drawing.Size(584, 376);
			this.Controls.Add(this.label_Camera);
			this.Controls.Add(this.listBox_Camera);
			this.Controls.Add(this.label_Par);
			this.Controls.Add(this.dataGridView_Par);
			this.Controls.Add(this.checkBox_UsingSN);
			this.Controls.Add(this.button_Save);
			this.Name = "Form_CameraPara";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "迈德威视相机设置";
			((System.ComponentModel.ISupportInitialize)(this.dataGridView_Par)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Label label_Camera;
		internal System.Windows.Forms.ListBox listBox_Camera;
		private System.Windows.Forms.Label label_Par;
		internal System.Windows.Forms.DataGridView dataGridView_Par;
		private System.Windows.Forms.DataGridViewCheckBoxColumn Column_Open;
		private System.Windows.Forms.DataGridViewTextBoxColumn Column_SN;
		private System.Windows.Forms.DataGridViewCheckBoxColumn Column_XReverse;
		private System.Windows.Forms.DataGridViewCheckBoxColumn Column_YReverse;
		private System.Windows.Forms.DataGridViewTextBoxColumn Column_CCDMode;
		private System.Windows.Forms.DataGridViewComboBoxColumn Column_TiggerMode;
		internal System.Windows.Forms.CheckBox checkBox_UsingSN;
		internal System.Windows.Forms.Button button_Save;
	}
}
